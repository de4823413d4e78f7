/*
 * Two static, parameterless methods, Share and ReturnString.
 */
using UnityEngine;

public class HookBridge {
	public static void Share(){
    }
    public static void ReturnString() {
	}

}
