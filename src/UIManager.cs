/*
 * Keeps one instance of each UI prefab, keyed by its Resources path, under a manager object that
 * survives scene loads. Instance creates the manager on first use, and because AddComponent runs
 * Awake immediately, the backdrop and the start, hint and music UIs are opened before Instance
 * returns. OpenUI instantiates a path once and afterwards only shows the cached instance. CloseUI
 * hides it, while DestroyUI and RemoveUI drop it from the cache.
 */
using UnityEngine;
using System.Collections.Generic;
#pragma warning disable 0649

public class UIManager : MonoBehaviour
{
    static UIManager uiManager;
    public static UIManager Instance
    {
        get
        {
            if (uiManager == null)
            {
                uiManager = new GameObject("UIManager").AddComponent<UIManager>();
            }
            return uiManager;
        }
    }
    public Dictionary<string, BaseUI> ui_dic = new Dictionary<string, BaseUI>();
    private void Awake()
    {
        // Each UIManager that wakes overwrites the static reference, so the latest one becomes
        // Instance.
        uiManager = this;
        DontDestroyOnLoad(this);
        // The backdrop is parented here but not added to ui_dic, so no path lookup can show, hide
        // or destroy it.
        Instantiate(Resources.Load<GameObject>(Config.UIPrefab.BlackUI), transform);
        OpenUI(Config.UIPrefab.StartUI);
        OpenUI(Config.UIPrefab.HintUI);
        OpenUI(Config.UIPrefab.MusicUI);
    }
    void Start()
    {

    }
    /// <summary>
    /// 打开UI
    /// </summary>
    public void OpenUI(string _path, UIShowAnimation _animation = UIShowAnimation.None)
    {
        if (ui_dic.ContainsKey(_path))
        {
            ui_dic[_path].Show(_animation);
        }
        else
        {
            BaseUI baseUI = Instantiate(Resources.Load<GameObject>(_path), transform).GetComponent<BaseUI>();
            // Stripping the clone suffix makes the object name match the prefab's name.
            baseUI.gameObject.name = baseUI.gameObject.name.Replace("(Clone)", string.Empty);
            ui_dic.Add(_path, baseUI);
            // The first open always uses no animation; _animation only applies to UIs that are
            // already cached.
            baseUI.Show(UIShowAnimation.None);
        }
    }
    public T OpenUI<T>(string _path, UIShowAnimation _animation = UIShowAnimation.None)
    {
        OpenUI(_path, _animation);
        return GetUI<T>(_path);
    }
    public void CloseUI(string _path, UIHideAnimation _animation = UIHideAnimation.None, bool _destroy = false)
    {
        if (ui_dic.ContainsKey(_path))
        {
            ui_dic[_path].Hide(_animation, _destroy);
        }
    }

    /// <summary>
    /// 获取UI
    /// </summary>
    public BaseUI GetUI(string _path)
    {
        if (ui_dic.ContainsKey(_path))
        {
            return ui_dic[_path];
        }
        return null;
    }

    public T GetUI<T>(string _path)
    {
        // Returns default(T) when the path is unknown or the UI has no T component; otherwise the
        // component is looked up again for the result.
        if (GetUI(_path) != null && GetUI(_path).GetComponent<T>() != null)
        {
            return GetUI(_path).GetComponent<T>();
        }
        return default(T);
    }
    /// <summary>
    /// 添加UI
    /// </summary>
    public void AddUI(string _path, BaseUI _baseUI)
    {
        // Duplicate paths are ignored, so the first UI registered under a path keeps the key.
        if (!ui_dic.ContainsKey(_path))
        {
            ui_dic.Add(_path, _baseUI);
        }
    }
    /// <summary>
    /// 删除UI
    /// </summary>
    public void RemoveUI(BaseUI _baseUI)
    {
        foreach (var item in ui_dic)
        {
            if (item.Value == _baseUI)
            {
                ui_dic.Remove(item.Key);
                // Only the first matching entry is removed, and the immediate break is also
                // required because continuing to enumerate a Dictionary after changing it throws.
                break;
            }
        }
    }
    /// <summary>
    /// 彻底销毁UI
    /// </summary>
    public void DestroyUI(string _path)
    {
        if (ui_dic.ContainsKey(_path))
        {
            Destroy(ui_dic[_path].gameObject);
            // With the key gone, the next OpenUI for this path instantiates a fresh copy.
            ui_dic.Remove(_path);
        }
    }
}
