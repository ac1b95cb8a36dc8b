/*
 * Handles a tap on the picture away from any difference: it places an X marker where the first
 * touch landed and counts a wrong click in the GameController found on the GM object.
 */
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening;

public class SpawnX : MonoBehaviour
{

    Touch touch;
    Vector2 touchPos;
    GameController control;

    public GameObject xObject;

    void Start()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        Input.simulateMouseWithTouches = true;
        control = GameObject.Find("GM").GetComponent<GameController>();
    }

    public void onClick()
    {
        // Acts only while a touch is down; with no touch, touchCount is 0 and the click does
        // nothing.
        if(Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);

            GameObject xSpawned = Instantiate(xObject, gameObject.transform);

            // The touch's screen point becomes a world position, then the marker's local z is set
            // to 0 so it lies on this object's plane.
            xSpawned.transform.position = Camera.main.ScreenToWorldPoint(touch.position);
            xSpawned.transform.position = new Vector3(xSpawned.transform.position.x, xSpawned.transform.position.y, -0.0001f);
            xSpawned.transform.localPosition = new Vector3(xSpawned.transform.localPosition.x, xSpawned.transform.localPosition.y, 0);
            control.WrongClick();

        }
    }


}
