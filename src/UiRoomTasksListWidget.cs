/*
 * Declares a behaviour whose Start and Update hooks are empty.
 */
using UnityEngine;

public class UiRoomTasksListWidget : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
