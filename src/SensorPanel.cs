/*
 * Passes every pointer press on this UI object to ballController.Click, which must be assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SensorPanel : MonoBehaviour, IPointerDownHandler
{
    public BallController ballController;
    public void OnPointerDown(PointerEventData eventData)
    {
        ballController.Click();
    }
}
