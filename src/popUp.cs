/*
 * Shows a pop-up with a title and a score line. Depending on who opened it, the player can start a
 * challenge, buy no-ads or buy a locked skin. ShowPopUp stores the challenge id and the calling
 * ShopButton. OK, Buy and BuySkin act on that stored state, then Close hides the pop-up and plays
 * a click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class popUp : MonoBehaviour
{
    public Text type;
    public Text score;
    public Image sprite;
    public List<Sprite> sprites;
    public GameObject Ok;
    public GameObject BuyButton;
    public GameObject Back;

    private int itemid;
    private int priceLocal;
    private bool isBuyActive;
    private ShopButton callerButton;
    private int skinPrice;
    private bool isPurchaseAvailable;

    private void Start()
    {
        
    }

    public void ShowPopUp(ShopButton button, string strT, string strS, int spriteId = -1, int id = -1, int price = -1)
    {
        gameObject.SetActive(true);
        type.text = strT;
        score.text = strS;
        priceLocal = price;
        itemid = id;

        // Buy controls appear only for a shop button in the three WOF game types; elsewhere
        // callerButton keeps its previous value.
        if (button != null && (BaseSceneManager<mc>.Instance.gameId == GameType.GAME_WOF || 
            BaseSceneManager<mc>.Instance.gameId == GameType.GAME_WOF_RL_2 || 
            BaseSceneManager<mc>.Instance.gameId == GameType.GAME_WOF_RL_5)) {

            // Child 3 of BuyButton is shown when the price exceeds the player's currency, and in
            // that case BuySkin does nothing.
            isPurchaseAvailable = BaseSceneManager<mc>.Instance.currency >= price;
            BuyButton.transform.GetChild(2).GetComponent<Text>().text = price.ToString();
            BuyButton.transform.GetChild(3).gameObject.SetActive(!isPurchaseAvailable);
            BuyButton.SetActive(true);
            callerButton = button;
        }

        if (Ok)
        {
            Ok.SetActive(true);
        }

        if (Back)
        {
            Back.SetActive(true);
        }

    }

    public void OK()
    {
        // itemid is whatever id ShowPopUp was last given, such as the challenge index from
        // TaskManager.ShowPopUp.
        BaseGameManager<TaskManager>.GetInstance().StartTask(itemid);
        Close();
    }

    public void Buy()
    {
        BaseGameManager<AdsManager>.GetInstance().BuyNoAds();
        Close();
    }

    public void BuySkin()
    {
        if (isPurchaseAvailable)
        {
            callerButton.BuySkin();
            Close();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
        BaseSceneManager<UI>.Instance.click.Play();
    }
}
