/*
 * Lets the player edit the stored nickname. Enabling the object fills and focuses the field, and
 * SetNickName saves the name, closes the object and refreshes the menu's label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputNickname : MonoBehaviour {
    public InputField input;

    void OnEnable()
    {
        input.text = PlayerInfo.GetNickname();
        EventSystem.current.SetSelectedGameObject(input.gameObject, null);
        input.OnPointerClick(new PointerEventData(EventSystem.current));
        
    }

    public void SetNickName()
    {
        PlayerInfo.SetNickname(input.text);
        gameObject.SetActive(false);
        // Reads the name back from PlayerInfo, so the label shows what was actually stored.
        MenuScreenController.instance.nickname.text = PlayerInfo.GetNickname();
    }
}
