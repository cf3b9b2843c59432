/*
 * Declares a public integer field and a PlayerMovement field created with new.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonInputs : MonoBehaviour {

    public int localTest;
    void retVal(){

    }
    PlayerMovement pMovement = new PlayerMovement();
}
