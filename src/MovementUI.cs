/*
 * Lets a UI button switch the player between fixed and free movement, raising both movement events
 * with opposite values on each toggle and updating the label. It announces free movement at start
 * and hides the button once advisors are activated.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovementUI : MonoBehaviour
{
    [SerializeField] protected GameObject _moveTypeButton;
    [SerializeField] protected Text _movementStyleText;

    protected bool _isMovementFixed;

    // Start is called before the first frame update
    void Start ()
    {
        EventManager.Instance().onActivateAdvisors += OnActivateAdvisors;

        _isMovementFixed = false;
        // go with free movement
        EventManager.Instance().NotifyFreeMovement(true);

    } // End of Start

    public void ToggleMovementStyle()
    {
        if (!_isMovementFixed)
        {
            _isMovementFixed = true;
            _movementStyleText.text = "Fixed";
            // Each toggle sends both events as a pair with opposite values, so listeners for
            // either style agree.
            EventManager.Instance().NotifyFixedMovement(true);
            EventManager.Instance().NotifyFreeMovement(false);
        }
        else
        {
            _isMovementFixed = false;
            _movementStyleText.text = "Free";
            EventManager.Instance().NotifyFixedMovement(false);
            EventManager.Instance().NotifyFreeMovement(true);
        }
    } // End of ToggleMovementStyle

    protected void OnActivateAdvisors(int[] chosenFew)
    {
        // The chosen advisor list is ignored; any activation hides the toggle.
        _moveTypeButton.SetActive(false);
    }

    void OnDestroy()
    {
        EventManager.Instance().onActivateAdvisors -= OnActivateAdvisors;
    }

} // End of MovementUI
