// Sustituto de SimpleJSON (no esta aqui): ControladorJuego solo hace using del espacio de nombres.
namespace SimpleJSON
{
}
