/*
 * On contact with the player layer, stops game time by zeroing Game.TimeScale, leaving Unity's own
 * time running, and shows the win screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == DarkPathConsts.LAYER_PLAYER)
        {
            Game.Instance.TimeScale = 0f;
            UIManager.Instance.ShowWinScreen();
        }
    }
}
