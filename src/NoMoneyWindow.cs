/*
 * Gives a single shared insufficient-funds window. Show reuses the registered instance, else finds
 * one in the scene, else instantiates the UI/NoMoneyWindow prefab from Resources, then activates
 * it. Init registers an instance and hides it, and MoneyShop hides it and opens the coin shop
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoMoneyWindow : MonoBehaviour
{
    public Text HeadText;
    public Text Message;

    private static NoMoneyWindow instance = null;

    public static void Show()
    {
        if (instance == null) GenerateWindow();

        instance.gameObject.SetActive(true);
    }

    private static void GenerateWindow()
    {
        instance = FindObjectOfType<NoMoneyWindow>();
        if (instance == null)
        {
            instance = Instantiate(Resources.Load("UI/NoMoneyWindow") as GameObject).GetComponent<NoMoneyWindow>();
        }
    }

    #region Handlers

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    #endregion

    #region Initialization

    public void Init()
    {
        instance = this;
        Hide();
    }

    public void MoneyShop()
    {
        Hide();
        MenuController.instance.GoToScreen(typeof (ShopMoneyScreenController));
    }

    #endregion
}
