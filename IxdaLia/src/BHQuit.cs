/*
 * Shows at most one quit-style alert at a time. A counter on the singleton goes up when a popup
 * opens and down when it closes or is resumed, and both entry points return without acting while
 * it is above zero. Before an error popup appears, every registered GameObject is sent
 * OnQuitEvent. QuitErrorWithTryAgain takes its text from a one_dialog entry, while QuitBackButton
 * uses fixed localization keys and offers to quit the application.
 */
using System;
using System.Linq;
using DaldeVel.Manager;
using System.Collections.Generic;
using DaldeVel.JSONParser;
using DaldeVel.Manager.Data;
using Core.Helpers;

public class BHQuit
{
    // ----------------------------------------
    // VARIABLES
    // ----------------------------------------

    private static BHQuit singleton;
    /// <summary>
    /// Number of quit popups open right now; zero means a new one may be shown.
    /// </summary>
    private int count;
    /// <summary>
    /// GameObjects notified with OnQuitEvent; duplicates are kept, and RemoveListener drops only
    /// the first match.
    /// </summary>
    private List<UnityEngine.GameObject> listeners;

    public BHQuit()
    {
        this.listeners = new List<UnityEngine.GameObject>();
        this.count = 0;
    }

    // ----------------------------------------
    // SINGLETON
    // ----------------------------------------

    public static BHQuit Singleton
    {
        get
        {
            if (singleton == null)
            {
                singleton = new BHQuit();
            }
            return singleton;
        }
        set { singleton = value; }
    }

    // ----------------------------------------
    // GETTERS/SETTERS
    // ----------------------------------------
    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    public List<UnityEngine.GameObject> Listeners
    {
        get { return listeners; }
        set { listeners = value; }
    }

    // ----------------------------------------
    // MARK: PUBLIC
    // ----------------------------------------

    public void AddListener(UnityEngine.GameObject gameObject)
    {
        this.listeners.Add(gameObject);
    }

    public void RemoveListener(UnityEngine.GameObject gameObject)
    {
        this.listeners.Remove(gameObject);
    }

    public void QuitErrorWithTryAgain(string id, System.Action OK = null, System.Action resume = null, System.Action onClose = null, string code = null)
    {
        // Reads the singleton's Count, not this instance's field, so the gate holds even if
        // Singleton has been replaced.
        if (BHQuit.Singleton.Count == 0)
        {
            // data
            one_dialog dialog = DaldeVelConstantsManager.Singleton.GetData<one_dialog>().First(x => x.name == id);

            // title
            string title = dialog.title.Localize();
            //message
            string message = dialog.message.Localize();

            string ok = dialog.ok.Localize();

            // code fills the {0} slot of the localized message, e.g. "Error {0}" with code "42"
            // becomes "Error 42"; First above throws if no one_dialog entry has this name.
            if (code != null)
            {
                message = string.Format(message, code);
            }

            foreach (var item in Listeners)
            {
                // Destroyed Unity objects compare equal to null, so listeners that no longer exist
                // are skipped rather than messaged.
                if (item != null)
                {
                    // DontRequireReceiver lets objects without an OnQuitEvent method ignore the
                    // message.
                    item.SendMessage("OnQuitEvent", UnityEngine.SendMessageOptions.DontRequireReceiver);
                }
            }

            // count
            BHQuit.Singleton.Count++;
            // popup
            UIAlertPopup alert =
                DaldeVelPopupManager.Singleton.ShowAlertPopup(title, message, ok, delegate(UnityEngine.GameObject button)
                {
                    if (OK != null)
                    {
                        OK();
                    }
                }, null, null, delegate()
                    {
                        // On the normal path the counter drops here; without this step every later
                        // call would see a non-zero Count and show nothing.
                        BHQuit.Singleton.Count--;
                        if (onClose != null)
                        {
                            onClose();
                        }
                    });

            if (resume != null)
            {
                alert.OnResume = (button) =>
                {
                    // Resume destroys the button's parent object without calling onClose, so Count
                    // is lowered here.
                    UnityEngine.Object.Destroy(button.transform.parent.gameObject);
                    BHQuit.Singleton.Count--;
                    resume();
                };
            }
        }
    }

    public void QuitBackButton()
    {
        if (BHQuit.Singleton.Count == 0)
        {
            // Raised before the popup is shown, so a second back press while it is open is ignored
            // until the close callback lowers the counter.
            BHQuit.Singleton.Count++;

            DaldeVelPopupManager.Singleton.ShowAlertPopup(
                "quit.title".Localize(),
                "quit.message".Localize(),
                "quit.no".Localize(),
                delegate(UnityEngine.GameObject button)
                {
                    UnityEngine.Application.Quit();
                },
                "quit.yes".Localize(),
                delegate(UnityEngine.GameObject button)
                {
                },
                delegate()
                {
                    BHQuit.Singleton.Count--;
                });
        }
    }
}
