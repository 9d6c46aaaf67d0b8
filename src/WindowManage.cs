/*
 * createWindow instantiates a window on first request, calls its init once, caches it by id and
 * moves it to the top layer before handing it to the callback. onReturnToThePreviousLayer drops
 * the top entry without hiding it. clearPreviousLayer hides and forgets every layered window.
 * resetWindow destroys all cached windows, so the next request builds them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the windows under MainCanvas, one instance each, loaded from Resources/UI/&lt;WindowID&gt;, and
/// keeps the open ones as a stack of layers.
/// </summary>
public class WindowManage : BaseManage<WindowManage>
{
    Dictionary<WindowID, GameWindow> windowDic;
    List<GameWindow> layerList;

    Transform _mainCanvas;
    Transform mainCanvas
    {
        get
        {
            if (_mainCanvas == null)
            {
                _mainCanvas = GameObject.Find("MainCanvas").transform;
            }
            return _mainCanvas;
        }
    }

    WindowManage()
    {
        windowDic = new Dictionary<WindowID, GameWindow>();
        layerList = new List<GameWindow>();
    }

    public void createWindow<T>(WindowID id, Action<T> callBack) where T : GameWindow
    {
        // A cached window whose object was destroyed reads as null and is built again.
        if (!windowDic.ContainsKey(id) || windowDic[id] == null)
        {
            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("UI/" + id));
            go.name = id.ToString();
            go.transform.SetParent(mainCanvas, false);
            // The prefab must carry a T component; otherwise GetComponent returns null and init
            // throws.
            GameWindow window = go.GetComponent<T>();
            window.init();
            windowDic[id] = window;
        }
        // A window opened again moves to the top layer.
        layerList.Remove(windowDic[id]);
        layerList.Add(windowDic[id]);
        if (callBack != null)
        {
            callBack((T)windowDic[id]);
        }
    }

    public void onReturnToThePreviousLayer()
    {
        if (layerList.Count > 0)
        {
            layerList.RemoveAt(layerList.Count - 1);
        }
    }

    public void clearPreviousLayer()
    {
        foreach (GameWindow window in layerList)
        {
            window.gameObject.SetActive(false);
        }
        layerList.Clear();
    }

    public void resetWindow()
    {
        foreach (GameWindow window in windowDic.Values)
        {
            GameObject.Destroy(window.gameObject);
        }
        windowDic.Clear();
        layerList.Clear();
    }
}
