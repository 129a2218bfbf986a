/*
 * Listens for taps on this object's TapGesture while the object is enabled, casts a ray from the
 * tapped screen point through the main camera, and sets showSelected when that ray hits any
 * collider.
 */
using System;
using UnityEngine;
using TouchScript.Hit;
using TouchScript.Gestures;

/*****************************************************************
 * TapModel Class
 ****************************************************************/
public class TapModel : MonoBehaviour
{
    public TapGesture TapGesture;
    private bool showSelected;

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled object from handling
        // taps and drops the handler when the object is switched off.
        GetComponent<TapGesture>().Tapped += tapHandler;
    }

    private void OnDisable()
    {
        GetComponent<TapGesture>().Tapped -= tapHandler;
    }

    private void tapHandler(object sender, EventArgs e)
    {
        var gesture = sender as TapGesture;
        TouchHit hitInfo;
        gesture.GetTargetHitResult(out hitInfo);
        // The normalized screen position of the tap.
        Vector2 normalizedPosition = gesture.NormalizedScreenPosition;
        // The screen position of the tap.
        Vector2 screenPosition = gesture.ScreenPosition;

        // Raycast from the tapped screen position
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(screenPosition.x, screenPosition.y, 0));
        RaycastHit rayInfo;
        // Any collider in the scene counts as a hit, not only this object's own collider.
        if (Physics.Raycast(ray, out rayInfo))
        {
            showSelected = true;
        }
    }
}
