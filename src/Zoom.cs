/*
 * Two buttons step the camera's field of view by 5 within Inspector-set limits; listeners are
 * added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class Zoom : MonoBehaviour
{
    public Camera mainCam;
    public Button ZoomPlus;
    public Button ZoomMinus;
    public float minZoom = 20;
    public float maxZoom = 45;


    // Use this for initialization
    void Start()
    {
        

            ZoomPlus.onClick.AddListener(() =>
        {
            // The limit is checked before the step, so the step can pass it: at 22 the field of
            // view becomes 17.
            if (mainCam.fieldOfView > minZoom) { mainCam.fieldOfView -= 5; }
                
        });

        ZoomMinus.onClick.AddListener(() =>
        {
            if (mainCam.fieldOfView < maxZoom) { mainCam.fieldOfView += 5; }
        });
    }

    void OnDestroy()
    {
        ZoomPlus.onClick.RemoveAllListeners();
        ZoomMinus.onClick.RemoveAllListeners();
    }
}
