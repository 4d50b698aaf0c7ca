using System;
using UnityEngine;

/// <summary>
/// Alert built by DaldeVelPopupManager: a title, a message, one or two buttons and a resume button
/// that shows only while OnResume is set. The buttons are direct children of the popup. A click on
/// button 1 or 2 calls its delegate with the button, then closes the popup and calls onClose; the
/// resume button only calls OnResume with itself.
/// </summary>
public class UIAlertPopup : MonoBehaviour
{
    private ClickDelegate onResume;
    private GameObject resumeButton;
    private Action onClose;
    private bool closed;

    public ClickDelegate OnResume
    {
        get { return onResume; }
        set
        {
            onResume = value;
            if (resumeButton != null)
            {
                resumeButton.SetActive(value != null);
            }
        }
    }

    /// <summary>
    /// A null button2 text leaves the popup with one button.
    /// </summary>
    internal void Build(string title, string message, string button1, ClickDelegate click1, string button2, ClickDelegate click2, Action onClose)
    {
        this.onClose = onClose;

        AddLabel(transform, "AlertTitle", title, new Vector3(0f, 120f, 0f));
        AddLabel(transform, "AlertMessage", message, new Vector3(0f, 40f, 0f));

        if (button2 == null)
        {
            AddButton("AlertButton1", button1, new Vector3(0f, -80f, 0f), click1, true);
        }
        else
        {
            AddButton("AlertButton1", button1, new Vector3(-120f, -80f, 0f), click1, true);
            AddButton("AlertButton2", button2, new Vector3(120f, -80f, 0f), click2, true);
        }

        resumeButton = AddButton("AlertResumeButton", "popup.resume".Localize(), new Vector3(0f, -160f, 0f), null, false);
        resumeButton.SetActive(onResume != null);
    }

    internal static UILabel AddLabel(Transform parent, string name, string text, Vector3 position)
    {
        GameObject labelObject = new GameObject(name);
        labelObject.transform.parent = parent;
        labelObject.transform.localPosition = position;
        UILabel label = labelObject.AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    private GameObject AddButton(string name, string text, Vector3 position, ClickDelegate click, bool closes)
    {
        GameObject buttonObject = new GameObject(name);
        buttonObject.transform.parent = transform;
        buttonObject.transform.localPosition = position;
        buttonObject.AddComponent<BoxCollider>();
        AddLabel(buttonObject.transform, "Label", text, Vector3.zero);

        AlertButton button = buttonObject.AddComponent<AlertButton>();
        button.popup = this;
        button.click = click;
        button.closes = closes;
        return buttonObject;
    }

    private void Clicked(AlertButton button)
    {
        if (closed)
        {
            return;
        }

        if (!button.closes)
        {
            if (onResume != null)
            {
                onResume(button.gameObject);
            }
            return;
        }

        closed = true;
        if (button.click != null)
        {
            button.click(button.gameObject);
        }
        Destroy(gameObject);
        if (onClose != null)
        {
            onClose();
        }
    }

    /// <summary>
    /// Receives the click on one button of the popup.
    /// </summary>
    private class AlertButton : MonoBehaviour
    {
        public UIAlertPopup popup;
        public ClickDelegate click;
        public bool closes;

        private void OnClick()
        {
            if (popup != null)
            {
                popup.Clicked(this);
            }
        }
    }
}
