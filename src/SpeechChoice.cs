using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Acts as a trigger that activates an advisor when a portrait is dropped on it
/// </summary>
public class SpeechChoice : MonoBehaviour
{
    [SerializeField]
    protected Image _speechBubbleImage;
    [SerializeField]
    protected PortraitStatus[] _portraits;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The portrait dropped on the bubble applies its effect immediately. This bypasses the
        // enlarging animation used in PortraitSelect.
        if(collision.CompareTag("Portrait"))
        {
            PortraitStatus portrait = collision.GetComponent<PortraitStatus>();
            for (int i = 0; i < _portraits.Length; i++)
            {
                _portraits[i].DeactivateImage();
            }
            EventManager.Instance().NotifyDeactivateAdvisors();
            portrait.ActivateEffect();
        }
    }
}
