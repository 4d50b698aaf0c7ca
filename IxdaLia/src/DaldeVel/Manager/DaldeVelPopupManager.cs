using System;
using UnityEngine;

namespace DaldeVel.Manager
{
    /// <summary>
    /// Lazy singleton that builds the alert and loading popups in code. They are kept across scene
    /// loads, so an alert stays until a button closes it.
    /// </summary>
    public class DaldeVelPopupManager
    {
        private static DaldeVelPopupManager singleton;

        private UILoadingPopup loadingInstance;

        public static DaldeVelPopupManager Singleton
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new DaldeVelPopupManager();
                }
                return singleton;
            }
        }

        /// <summary>
        /// Shows or hides the loading popup.
        /// </summary>
        public bool Loading
        {
            get { return loadingInstance != null && loadingInstance.gameObject.activeSelf; }
            set { LoadingInstance.gameObject.SetActive(value); }
        }

        /// <summary>
        /// Built hidden on first use, and again if a reset destroyed it.
        /// </summary>
        public UILoadingPopup LoadingInstance
        {
            get
            {
                if (loadingInstance == null)
                {
                    GameObject popup = new GameObject("LoadingPopup");
                    UnityEngine.Object.DontDestroyOnLoad(popup);
                    popup.SetActive(false);
                    loadingInstance = popup.AddComponent<UILoadingPopup>();
                    loadingInstance.Build();
                }
                return loadingInstance;
            }
        }

        /// <summary>
        /// A null button2 text shows one button. Each button calls its delegate with itself, then the
        /// popup closes and onClose runs.
        /// </summary>
        public UIAlertPopup ShowAlertPopup(string title, string message, string button1, ClickDelegate click1, string button2, ClickDelegate click2, Action onClose)
        {
            GameObject popup = new GameObject("AlertPopup");
            UnityEngine.Object.DontDestroyOnLoad(popup);
            UIAlertPopup alert = popup.AddComponent<UIAlertPopup>();
            alert.Build(title, message, button1, click1, button2, click2, onClose);
            return alert;
        }
    }
}
