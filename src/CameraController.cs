/*
 * Turns touch gestures on this object into camera moves and tap selection. One transform gesture
 * turns a "Pivot" child, and another slides the "Pivot/Camera" child along its local z axis. A tap
 * casts a ray from the main camera; the name of the collider it hits becomes the global current
 * location and is shown in the "Location" text. Awake must find both children before any handler
 * runs, and OnEnable and OnDisable add and remove the same three handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A sample script that supports single finger rotation/2-finger pan/zoom gestures.
/// </summary>
public class CameraController : MonoBehaviour
{

    public TouchScript.Gestures.ScreenTransformGesture RotateMoveGesture;
    public TouchScript.Gestures.ScreenTransformGesture ZoomGesture;
    public TouchScript.Gestures.TapGesture TapGesture;
    public float PanSpeed = 200f;
    public float RotationSpeed = 200f;
    public float ZoomSpeed = 15f;

    private bool showSelected = false;

    /// <summary>
    /// Rotation goes to pivot so the camera turns with it, while zoom only moves cam inside the
    /// pivot.
    /// </summary>
    private Transform pivot, cam;

    #region Unity

    private void Awake()
    {
        pivot = transform.Find("Pivot");
        cam = transform.Find("Pivot/Camera");
    }

    private void OnEnable()
    {
        RotateMoveGesture.Transformed += rotateTransformHandler;
        ZoomGesture.Transformed += zoomTransformedHandler;
        // Listens to the TapGesture on this same game object, not to the TapGesture field.
        gameObject.GetComponent<TouchScript.Gestures.TapGesture>().Tapped += tapHandler;
    }

    private void OnDisable()
    {
        RotateMoveGesture.Transformed -= rotateTransformHandler;
        ZoomGesture.Transformed -= zoomTransformedHandler;
        gameObject.GetComponent<TouchScript.Gestures.TapGesture>().Tapped -= tapHandler;
    }

    #endregion

    #region Event handlers

    private void zoomTransformedHandler(object sender, EventArgs e)
    {
        float ds = ZoomGesture.DeltaScale;
        // DeltaScale is a ratio where 1 means no change, so (ds - 1) is zero at rest; ds 1.1 with
        // ZoomSpeed 15 moves the camera 1.5 units along +z, and a pinch below 1 moves it back.
        cam.transform.localPosition += Vector3.forward * (ds - 1) * ZoomSpeed;
    }

    private void rotateTransformHandler(object sender, EventArgs e)
    {
        // Pixel deltas are divided by screen size so the same fraction of the screen gives the
        // same angle on any resolution: a drag of 10% of the width with RotationSpeed 200 gives 20
        // degrees about y.
        var newRotation = Quaternion.Euler(-RotateMoveGesture.DeltaPosition.y / Screen.height * RotationSpeed,
            RotateMoveGesture.DeltaPosition.x / Screen.width * RotationSpeed, -RotateMoveGesture.DeltaRotation);
        // Multiplying on the right applies the step in the pivot's own frame, on top of its
        // current turn.
        pivot.localRotation = pivot.localRotation * newRotation;
    }

    private void tapHandler(object sender, EventArgs e)
    {
        Debug.Log("CameraController : tapHandler ");
        TouchScript.Gestures.TapGesture gesture = sender as TouchScript.Gestures.TapGesture;
        TouchScript.Hit.TouchHit hit;
        // A tap on empty space gives no hit result, and so no transform to name.
        if (gesture.GetTargetHitResult(out hit))
            Debug.Log("CameraController : TAPPED Object " + hit.Transform.name + " Point " + hit.Point);

        Vector2 point = gesture.NormalizedScreenPosition;  // Normalized xy 
        Vector2 tappedPoint = gesture.ScreenPosition;     // Screen xy hit point
        Debug.Log("CameraController : Normalized " + point + " Screen Pos " + tappedPoint);

        Ray ray;
        // Uses whichever camera is tagged MainCamera.
        ray = Camera.main.ScreenPointToRay(new Vector3(tappedPoint.x, tappedPoint.y, 0));
        Debug.DrawRay(ray.origin, ray.direction * 200.0f, Color.red);

        RaycastHit raycastHit;
        // Only the nearest collider along the ray is reported.
        bool hitted = Physics.Raycast(ray, out raycastHit);
        if (hitted)
        {
            Debug.Log("Hit something " + raycastHit.transform.name);
            showSelected = true;
            // set the global variable for later use            
            GlobalControl.Instance.currentLocation = raycastHit.transform.name;
            // Set  the UI Text 
            Text toptext = GameObject.Find("Location").GetComponent<Text>();
            toptext.text = raycastHit.transform.name;
        }
    }

    #endregion
}
