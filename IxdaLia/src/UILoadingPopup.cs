using UnityEngine;

/// <summary>
/// Loading popup built by DaldeVelPopupManager; it shows while DaldeVelPopupManager.Loading is true.
/// </summary>
public class UILoadingPopup : MonoBehaviour
{
    private UILabel text;

    internal void Build()
    {
        text = UIAlertPopup.AddLabel(transform, "LoadingText", string.Empty, Vector3.zero);
    }

    public void SetText(string message)
    {
        text.text = message;
    }
}
