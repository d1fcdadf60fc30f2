using System;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders share: they make objects the way a scene file would hold them.
/// </summary>
public static class SceneKit
{
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
        Button button = go.GetComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    public static BoxCollider Tap(GameObject go, float w, float h)
    {
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        box.size = new Vector3(w, h, 0.1f);
        return box;
    }

    // A Text under parent, listed in lok with its XML node index.
    public static void Text(string name, Transform parent, xmlParser lok, int xmlIndex)
    {
        lok.texts.Add(new xmlParser.Texts { description = name, textTransform = EnglishText(name, parent, xmlIndex), xmlIndex = xmlIndex });
    }

    // A Text under parent holding its English node's text, the scene's own starting text.
    public static Transform EnglishText(string name, Transform parent, int xmlIndex)
    {
        GameObject t = Make(name, parent, typeof(RectTransform), typeof(Text));
        XmlDocument english = new XmlDocument();
        english.LoadXml(Resources.Load("Localization/English").ToString());
        t.GetComponent<Text>().text = english.FirstChild.ChildNodes[xmlIndex].InnerText;
        return t.transform;
    }
}
