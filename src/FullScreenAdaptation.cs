using UnityEngine;

public class FullScreenAdaptation : BaseManage<FullScreenAdaptation>
{
    FullScreenAdaptation()
    {
    }

    /// <summary>
    /// A screen of 2:1 or taller counts as full screen.
    /// </summary>
    public bool isFullScreen
    {
        get
        {
            return Screen.height >= Screen.width * 2;
        }
    }
}
