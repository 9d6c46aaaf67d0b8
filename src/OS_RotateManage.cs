using UnityEngine;

/// <summary>
/// Turns the tower about y while the mouse (or finger) is held and dragged, as long as rotation is on.
/// </summary>
public class OS_RotateManage : SingleClass<OS_RotateManage>
{
    /// <summary>
    /// Degrees turned for each pixel dragged.
    /// </summary>
    float rotateSpeed = 0.5f;
    bool isRotate = false;
    bool isDrag = false;
    float lastMouseX;

    public void setRotateState(bool isRotate)
    {
        this.isRotate = isRotate;
    }

    void Update()
    {
        if (isRotate && Input.GetMouseButton(0))
        {
            // The first held frame only records where the drag starts.
            if (isDrag)
            {
                float deltaX = Input.mousePosition.x - lastMouseX;
                OS_ArenaManage.Manage.AllBuilding.Rotate(new Vector3(0, -deltaX * rotateSpeed, 0));
            }
            lastMouseX = Input.mousePosition.x;
            isDrag = true;
        }
        else
        {
            isDrag = false;
        }
    }
}
