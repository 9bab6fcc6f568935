/*
 * Drives one skin slot in the shop. It hides or shows a lock overlay depending on whether the
 * matching challenge is done. It marks itself as selected by moving the shared selection
 * background onto itself. On click it either applies its skin or opens a pop-up describing the
 * challenge. Slot iD 0 is always unlocked, and any other iD n reads challenge n-1 from
 * ChallengeManager. Platform, column and ball skins are told apart by the isPlatform and isColumn
 * flags and routed to the matching SkinManager setter. popUp calls BuySkin back when a locked slot
 * is bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{
    public int iD;
    public Image overlay;
    public GameObject selectBg;
    public bool isPlatform;
    public bool isColumn;
    public bool interactable = true;

    [Space]
    public int price;

    private Image progressionBarImage;
    private GameObject priceBlock;
    private bool isNewSkinMenu;
    private bool isWofTest;

    ////////////////////////////////////////////////////////////
    
    private void Start()
    {
        // Only challenge-backed slots look up the progression bar and price block, at child
        // positions 4 and 5. For iD 0 both stay null, which is why later code checks priceBlock
        // for null.
        if (iD > 0)
        {
            progressionBarImage = transform.GetChild(4).GetComponent<Image>();
            priceBlock = transform.GetChild(5).gameObject;

            // Check if there is progression in challenge 
            if (!IsUnblocked() && BaseGameManager<ChallengeManager>.GetInstance().challengeCounter[iD - 1] < BaseGameManager<ChallengeManager>.GetInstance().tasks[iD - 1].value)
            {
                progressionBarImage.fillAmount = GetProgress();
                progressionBarImage.gameObject.SetActive(true);
            }
        }

        // In the skin-achievement game mode the lock overlay is set once here and Update does
        // nothing. In other modes Update refreshes the overlay every frame.
        isNewSkinMenu = BaseSceneManager<mc>.Instance.gameId == GameType.GAME_ACHIV_SKINS;

        isWofTest = BaseSceneManager<mc>.Instance.gameId == GameType.GAME_WOF ||
                    BaseSceneManager<mc>.Instance.gameId == GameType.GAME_WOF_RL_2 ||
                    BaseSceneManager<mc>.Instance.gameId == GameType.GAME_WOF_RL_5;

        if (isNewSkinMenu)
        {
            if (iD == 0 || BaseGameManager<ChallengeManager>.GetInstance().isChallengeDone(iD - 1))
                overlay.gameObject.SetActive(false);
            else
                overlay.gameObject.SetActive(true);
        }

        // The price is shown only while the slot is still locked, which is read from the overlay's
        // active state set just above.
        if (isWofTest && overlay.gameObject.activeInHierarchy && priceBlock != null) {
            priceBlock.transform.GetChild(0).GetComponent<Text>().text = price.ToString();
            priceBlock.SetActive(true);
        }

    }

    private void Update()
    {
        if (!isNewSkinMenu)
        {
            if (iD == 0 || BaseGameManager<ChallengeManager>.GetInstance().isChallengeDone(iD - 1))
                overlay.gameObject.SetActive(false);
            else
                overlay.gameObject.SetActive(true);

            if (isWofTest && priceBlock != null) priceBlock.SetActive(overlay.gameObject.activeInHierarchy);

            if (isPlatform)
            {
                // Moving selectBg here every frame makes the highlight follow SkinManager's
                // current index even when that index was changed elsewhere, such as by a loaded
                // save.
                if (BaseSceneManager<SkinManager>.Instance.currentSkinPlatform == iD)
                {
                    selectBg.GetComponent<RectTransform>().position = GetComponent<RectTransform>().position;
                }
            }
            else if (isColumn)
            {
                if (BaseSceneManager<SkinManager>.Instance.currentSkinColumn == iD)
                {
                    selectBg.GetComponent<RectTransform>().position = GetComponent<RectTransform>().position;
                }
            }
            else
            {
                if (BaseSceneManager<SkinManager>.Instance.currentSkin == iD)
                {
                    selectBg.GetComponent<RectTransform>().position = GetComponent<RectTransform>().position;
                }
            }
        }
    }

    public void Clicked()
    {
        // SideScrollPanel clears interactable on the buttons it moves into its carousel, so those
        // buttons ignore clicks.
        if (interactable)
        {
            if (iD == 0 || BaseGameManager<ChallengeManager>.GetInstance().isChallengeDone(iD - 1))
            {
                if (isPlatform)
                {
                    BaseSceneManager<SkinManager>.Instance.SetSkinPlatform(iD);
                }
                else if (isColumn)
                {
                    BaseSceneManager<SkinManager>.Instance.SetSkinColumn(iD);
                }
                else
                {
                    BaseSceneManager<SkinManager>.Instance.SetSkin(iD);
                }
            }
            else
            {
                // The localized description holds XXX as a placeholder for the target. For a
                // target of 50 and a counter of 12, the pop-up shows the filled-in text and 12/50,
                // and price is passed on for the buy button.
                string desc = BaseGameManager<LocalizationManager>.GetInstance().GetString(BaseGameManager<ChallengeManager>.GetInstance().tasks[iD - 1].description);
                desc = desc.Replace("XXX", BaseGameManager<ChallengeManager>.GetInstance().tasks[iD - 1].value.ToString());
                BaseSceneManager<UI>.Instance.popUp.ShowPopUp(this, desc, BaseGameManager<ChallengeManager>.GetInstance().challengeCounter[iD - 1].ToString() + "/" + BaseGameManager<ChallengeManager>.GetInstance().tasks[iD - 1].value, -1, -1, price);
            }
        }
    }

    public void ApplySkin()
    {
        if (iD == 0 || BaseGameManager<ChallengeManager>.GetInstance().isChallengeDone(iD - 1))
        {
            if (isPlatform)
            {
                BaseSceneManager<SkinManager>.Instance.SetSkinPlatform(iD);
            }
            else if (isColumn)
            {
                BaseSceneManager<SkinManager>.Instance.SetSkinColumn(iD);
            }
            else
            {
                BaseSceneManager<SkinManager>.Instance.SetSkin(iD);
            }
        }
    }

    public void PreviewSkin()
    {
        if (isPlatform)
        {
            BaseSceneManager<SkinManager>.Instance.PreviewSplash(iD);
        }
        else
        {
            BaseSceneManager<SkinManager>.Instance.PreviewSkin(iD);
        }
    }

    public void BuySkin()
    {
        // AddMoney with a negative price deducts it; popUp checks affordability before calling
        // this.
        BaseSceneManager<mc>.Instance.AddMoney(-price);
        BaseGameManager<ChallengeManager>.GetInstance().SetChallengeStatus(iD - 1, true);
        progressionBarImage.gameObject.SetActive(false);
        ApplySkin();
    }

    public string GetDescription() => BaseGameManager<LocalizationManager>.GetInstance().GetString(BaseGameManager<ChallengeManager>.GetInstance().tasks[iD - 1].description).Replace("XXX", BaseGameManager<ChallengeManager>.GetInstance().tasks[iD - 1].value.ToString());

    public string GetStats() => BaseGameManager<ChallengeManager>.GetInstance().challengeCounter[iD - 1].ToString() + " / " + BaseGameManager<ChallengeManager>.GetInstance().tasks[iD - 1].value;

    /// <summary>
    /// The float cast avoids integer division, so 3 of 10 gives 0.3 rather than 0; the result feeds
    /// the bar's fillAmount.
    /// </summary>
    public float GetProgress() => (float)BaseGameManager<ChallengeManager>.GetInstance().challengeCounter[iD - 1] / BaseGameManager<ChallengeManager>.GetInstance().tasks[iD - 1].value;

    public bool IsUnblocked() => (iD == 0 || BaseGameManager<ChallengeManager>.GetInstance().isChallengeDone(iD - 1));
}
