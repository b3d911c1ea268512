/*
 * Forwards a button hit to another object as the named message with the stored parameter.
 */
using UnityEngine;

public class ProxyButton : MonoBehaviour 
{
    public string messageToSend;
    public Transform objectToSendMessageTo;
    public object parameter;
    


    void ButtonHasBeenHit()
    {
        objectToSendMessageTo.SendMessage(messageToSend, parameter);
    }
}
