using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// El juego guarda estado estatico: las pruebas corren de a una.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Cada prueba arranca el juego desde Splash, como el ejemplo, contra el panel sustituto.
public abstract class Partida
{
    protected static readonly string urlPanel = iniciarPanel();

    static string iniciarPanel()
    {
        TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
        libre.Start();
        int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
        libre.Stop();
        Panel.iniciar(puerto);
        return "http://127.0.0.1:" + puerto + "/";
    }

    // Los estaticos del juego y de los plug-ins tal como empiezan, antes de correr nada.
    static readonly List<(FieldInfo campo, object valor)> iniciales = typeof(GameManager).Assembly.GetTypes()
        .Where(t => !t.Name.Contains('<') && !t.IsGenericTypeDefinition)
        .SelectMany(t =>
        {
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(c => !c.IsLiteral && !c.IsInitOnly);
        })
        .Select(c => (c, c.GetValue(null))).ToList();

    protected Partida()
    {
        Motor.reiniciar();
        // Cada prueba empieza con los estaticos como al abrir el juego; un objeto, nuevo.
        foreach ((FieldInfo campo, object valor) in iniciales)
        {
            campo.SetValue(null, valor == null || valor is string || valor.GetType().IsValueType ? valor
                : valor is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : Activator.CreateInstance(valor.GetType(), true));
        }
        Escena.registrar(urlPanel);
        Application.LoadLevel("Splash");
        Motor.frame();
        Motor.esperar(2);
    }

    // Un nuevo arranque del juego: los PlayerPrefs siguen.
    protected static void relanzar()
    {
        Application.LoadLevel("Splash");
        Motor.esperar(2);
    }

    protected static void hacer(params string[] comandos)
    {
        foreach (string comando in comandos) Program.ejecutar(comando);
    }

    protected static GameObject objeto(string nombre)
    {
        return GameObject.Find(nombre);
    }

    protected static string texto(string nombre)
    {
        GameObject o = GameObject.Find(nombre);
        return o.GetComponent<TextMesh>().text;
    }

    protected static string guiTexto(string nombre)
    {
        return GameObject.Find(nombre).GetComponent<GUIText>().text;
    }

    protected static int veces(string linea)
    {
        return Motor.registro.Count(l => l != null && l.Contains(linea));
    }

    protected static string sprite(string nombre)
    {
        return GameObject.Find(nombre).GetComponent<SpriteRenderer>().sprite?.name;
    }

    protected static void abrirCategorias()
    {
        hacer("tocar BotonCerrarAd", "esperar 1", "tocar BotonJugar", "esperar 2");
    }

    protected static void empezarRonda(string categoria = "Rock")
    {
        abrirCategorias();
        hacer("tocar " + categoria, "esperar 2");
    }

    protected static void preguntar()
    {
        hacer("tocar CartelAccion", "esperar 4");
    }

    protected static void responder(bool bien)
    {
        hacer("tocar " + (bien ? GameManager.respuestaCorrecta : GameManager.opciones.First(o => o != GameManager.respuestaCorrecta)), "esperar 4");
    }

    // Las preguntas de la ronda, las primeras "correctas" bien y las demas mal.
    protected static void jugar(int preguntas, int correctas)
    {
        for (int i = 0; i < preguntas; i++)
        {
            preguntar();
            responder(i < correctas);
        }
    }

    protected static GameObject bloqueCategoria(string nombre)
    {
        return Object.FindObjectsOfType(typeof(BloqueCategoria)).Cast<BloqueCategoria>().Single(b => b.nombre == nombre).gameObject;
    }
}
