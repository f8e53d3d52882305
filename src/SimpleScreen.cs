/*
 * Holds references to four button objects and a title label, plus a parameterless handler delegate
 * type.
 */
using UnityEngine;

public class SimpleScreen : MonoBehaviour {	
    public delegate void HandlerDelegate();

    public GameObject btn0;	
    public GameObject btn1;	
    public GameObject btn2;	
    public GameObject btn3;	

    public GameObject lblTitle;
}
