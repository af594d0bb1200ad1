/*
 * Panel for buying coins or gems, opened by the shop after it sets CurrencyType. OnEnable attaches
 * listeners and fills each button's Text and Price labels, with the price formatted to two
 * decimals, such as "0.00$". The close button disables the component and hides the object.
 * OnDisable then removes the listeners and resets CurrencyType to NONE, so each opening must set
 * it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniInAppShop : MonoBehaviour
{
    public enum CurrencyTypeEnum : byte
    {
        NONE,
        COINS,
        GEMS
    }

    public CurrencyTypeEnum CurrencyType = CurrencyTypeEnum.NONE;

    public Button[] Buttons;
    public Button CloseBtn;

    void OnEnable()
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].onClick.AddListener(delegate ()
            {
            });
            Buttons[i].transform.Find("Text").GetComponent<Text>().text = string.Format("{0}", "null");
            Buttons[i].transform.Find("Price").GetComponent<Text>().text = string.Format("{0:f2}$", 0.0f);
        }

        CloseBtn.onClick.AddListener(delegate ()
        {
            enabled = false;
            gameObject.SetActive(false);
        });
    }
    void OnDisable()
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].onClick.RemoveAllListeners();
        }
        CloseBtn.onClick.RemoveAllListeners();
        CurrencyType = CurrencyTypeEnum.NONE;
    }
}
