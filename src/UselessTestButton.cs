/*
 * Makes a menu button that opens the UselessTest scene when the game is owned, and otherwise greys
 * it out and forwards clicks to the main interface's buy box.
 */
using UnityEngine;

using EduUtils.Events;
using UE = UnityEngine;
using EduUtils.Interface;
using EduUtils.Interface.Navigation;

public class UselessTestButton : MonoBehaviour
{
    MouseEventSystem mouseEventSystem;
    public void Start()
    {
        // Both branches attach a MouseEventSystem and enable mouse-move capture; only the handler
        // and the grayscale effect differ.
        if (MainInterface.ownsGame)
        {
            mouseEventSystem = gameObject.GetOrAddComponent<MouseEventSystem>();
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
            mouseEventSystem.MouseEvent += doUselessTestClick;
            return;
        }

        gameObject.GetOrAddComponent<_2dxFX_GrayScale>();
        mouseEventSystem = gameObject.GetOrAddComponent<MouseEventSystem>();
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        mouseEventSystem.MouseEvent += showBuyBox;        
    }

    public void doUselessTestClick(GameObject target, MouseEventType type)
    {
        // Loads only while Navigator's sceneToLoad is empty; otherwise the press is ignored.
        if(type == MouseEventType.MOUSE_DOWN && Navigator.getInstance().sceneToLoad == "")
        {
            Navigator.getInstance().LoadLevel("UselessTest");
        }
    }

    private void showBuyBox(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {
            // Looks up the MainInterface in the scene on each press and passes it the same event.
            UE.Object.FindObjectOfType<MainInterface>().showBuyBox(target, type);
        }
    }

    
}
