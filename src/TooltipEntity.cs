using UnityEngine;

/// <summary>
/// Shows tooltipUI while a collider on the player layer is inside the trigger. It starts hidden.
/// </summary>
public class TooltipEntity : AGameComponent
{
    public GameObject tooltipUI;

    public override void OnStart()
    {
        tooltipUI.SetActive(false);
    }

    public override void OnUnregister()
    {

    }

    public override void OnUpdate(float dt)
    {
        // Resets world rotation every frame, so the tooltip ignores how its parent turns.
        transform.eulerAngles = Vector3.zero;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == DarkPathConsts.LAYER_PLAYER)
        {
            tooltipUI.SetActive(true);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == DarkPathConsts.LAYER_PLAYER)
        {
            tooltipUI.SetActive(false);
        }
    }
}
