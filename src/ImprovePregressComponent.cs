/*
 * Shows and buys the upgrades for one power-up type in a shop. Start picks a language index and
 * fills in the name and description. UpdateContent lights one sprite per reached level and shows
 * either the next level's price or a max-level marker. It also writes the current level's value
 * between two localized fragments. A tap that is not a drag stores this card in curImpruving and
 * opens the improve popup. Improve charges coins for the next level, raises it through Model,
 * refreshes the card and clears curImpruving.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImprovePregressComponent : MonoBehaviour
{
	public GameObject[] levelSprites;
	public Numbers costTF;
	public Text nameTF;
	public string[] nameEnRuSp;
    public Text descriptionTF;
    public string[] descriptionEnRuSp;
    public Text curLevelTF;
    public string[] curLevelEnRuSp_1;
    public string[] curLevelEnRuSp_2;

	public Bonus.BonusType type;
	public GameObject price;
	public GameObject maxLevel;
    /// <summary>
    /// The card whose improve popup is open; set on tap and cleared by Improve.
    /// </summary>
    public static ImprovePregressComponent curImpruving;
    
    /// <summary>
    /// Index into the three-entry localized arrays: 1 for Russian, 2 for Spanish, 0 for any other
    /// system language.
    /// </summary>
    private int langIndex;

	// Use this for initialization
	void Start ()
	{
		// Hidden here; UpdateContent shows it once the level reaches 4.
		maxLevel.SetActive(false);

        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            langIndex = 2;
        }
        else if (Application.systemLanguage == SystemLanguage.Russian)
        {
            langIndex = 1;
        }
        else {
            langIndex = 0;
        }
		UpdateContent();
        nameTF.text = nameEnRuSp[langIndex];
        descriptionTF.text = descriptionEnRuSp[langIndex];
    }

	public void UpdateContent(){
        // Holds the next-level cost before any halving.
        int b = -1;
        bool isHaveHalfPrice = PlayerPrefs.HasKey("half_price");
		for(int i = 0 ; i < levelSprites.Length ;i++){
			if(type == Bonus.BonusType.magnit){
				// Sprites at indexes up to the level are on, so level 0 lights one sprite and
				// level 4 lights five.
				levelSprites[i].SetActive(i <= Model.instance.powerUps.curMagnitLevel);
			}else if(type == Bonus.BonusType.shield){
				levelSprites[i].SetActive(i <= Model.instance.powerUps.curShieldLevel);
			}else if(type == Bonus.BonusType.candy_rain){
				levelSprites[i].SetActive(i <= Model.instance.powerUps.curRainLevel);
			}else if(type == Bonus.BonusType.coin10){
				levelSprites[i].SetActive(i <= Model.instance.powerUps.curSuperCoinLevel);
			}else if(type == Bonus.BonusType.double_gun){
				levelSprites[i].SetActive(i <= Model.instance.powerUps.curDoubleGunLevel);
			}
		}

        if (type == Bonus.BonusType.magnit)
        {
            // Level 4 is the top. Below it, the price shown is the cost entry for level + 1,
            // halved by integer division when the half_price key exists, so 75 shows 37.
            if (Model.instance.powerUps.curMagnitLevel < 4)
            {
                b = Model.instance.powerUps.magnitLevelsCost[Model.instance.powerUps.curMagnitLevel + 1];
                costTF.DrawDigits((isHaveHalfPrice ? b / 2 : b).ToString());
            }
            else
            {
                maxLevel.SetActive(true);
                price.SetActive(false);
                // Disabling the collider stops taps, so a maxed card never opens the popup.
                collider2D.enabled = false;
            }
        }
        else if (type == Bonus.BonusType.shield)
        {
            if (Model.instance.powerUps.curShieldLevel < 4)
            {
                b = Model.instance.powerUps.shieldLevelsCost[Model.instance.powerUps.curShieldLevel + 1];
                costTF.DrawDigits((isHaveHalfPrice ? b / 2 : b).ToString());
            }
            else
            {
                maxLevel.SetActive(true);
                price.SetActive(false);
                collider2D.enabled = false;
            }
        }
        else if (type == Bonus.BonusType.candy_rain)
        {
            if (Model.instance.powerUps.curRainLevel < 4)
            {
                b = Model.instance.powerUps.rainLevelsCost[Model.instance.powerUps.curRainLevel + 1];
                costTF.DrawDigits((isHaveHalfPrice ? b / 2 : b).ToString());
            }
            else
            {
                maxLevel.SetActive(true);
                price.SetActive(false);
                collider2D.enabled = false;
            }
        }
        else if (type == Bonus.BonusType.coin10)
        {
            if (Model.instance.powerUps.curSuperCoinLevel < 4)
            {
                b = Model.instance.powerUps.superCoinLevelsCost[Model.instance.powerUps.curSuperCoinLevel + 1];
                costTF.DrawDigits((isHaveHalfPrice ? b / 2 : b).ToString());
            }
            else
            {
                maxLevel.SetActive(true);
                price.SetActive(false);
                collider2D.enabled = false;
            }
        }
        else if (type == Bonus.BonusType.double_gun)
        {
            if (Model.instance.powerUps.curDoubleGunLevel < 4)
            {
                b = Model.instance.powerUps.doubleGunLevelsCost[Model.instance.powerUps.curDoubleGunLevel + 1];
                costTF.DrawDigits((isHaveHalfPrice ? b / 2 : b).ToString());
            }
            else
            {
                maxLevel.SetActive(true);
                price.SetActive(false);
                collider2D.enabled = false;
            }
        }
	
   



        // The middle value is the current level's entry: seconds for most types, an amount for the
        // double gun.
        if (type == Bonus.BonusType.magnit) {
            string _s = Model.instance.powerUps.magnitLevelsSec[Model.instance.powerUps.curMagnitLevel].ToString();
            curLevelTF.text = curLevelEnRuSp_1[langIndex] + _s + curLevelEnRuSp_2[langIndex];
        }
        else if (type == Bonus.BonusType.shield) {
            string _s = Model.instance.powerUps.shieldLevelsSec[Model.instance.powerUps.curShieldLevel].ToString();
            curLevelTF.text = curLevelEnRuSp_1[langIndex] + _s + curLevelEnRuSp_2[langIndex];
        }
        else if (type == Bonus.BonusType.candy_rain) {
            string _s = Model.instance.powerUps.rainLevelsSec[Model.instance.powerUps.curRainLevel].ToString();
            curLevelTF.text = curLevelEnRuSp_1[langIndex] + _s + curLevelEnRuSp_2[langIndex];
        }
        else if (type == Bonus.BonusType.coin10) {
            string _s = Model.instance.powerUps.superCoinLevelsSec[Model.instance.powerUps.curSuperCoinLevel].ToString();
            curLevelTF.text = curLevelEnRuSp_1[langIndex] + _s + curLevelEnRuSp_2[langIndex];
        }
        else if (type == Bonus.BonusType.double_gun) {
            string _s = Model.instance.powerUps.doubleGunLevelsAmount[Model.instance.powerUps.curDoubleGunLevel].ToString();
            curLevelTF.text = curLevelEnRuSp_1[langIndex] + _s + curLevelEnRuSp_2[langIndex];
        }
    }

    Vector3 startPressPos;
	// Update is called once per frame
	void Update ()
	{
        // The press position is kept here because OnMouseUpAsButton sees only the release.
        if (Input.GetMouseButtonDown(0))
        {
            startPressPos = Input.mousePosition;
        }
	}

	void OnMouseUpAsButton(){
        // A release more than 5% of the screen height away, over 96 px on a 1920 px tall screen,
        // counts as a drag and is ignored.
        if (Vector3.Distance(startPressPos, Input.mousePosition) > Screen.height * 0.05f)
        {
            return;
        }
        curImpruving = this;
        UIController.instance.OnShowImprovePopup();
	}
    public void Improve()
    {
        // The half-price flag halves what is charged, as it halves the displayed price.
        int priceDivider = PlayerPrefs.HasKey("half_price") ? 2 : 1;
        if (type == Bonus.BonusType.magnit)
        {
            // The level rises only when SpentCoins returns true, and UpdateContent runs either
            // way.
            if (Model.instance.SpentCoins(Model.instance.powerUps.magnitLevelsCost[Model.instance.powerUps.curMagnitLevel + 1] / priceDivider))
            {
                Model.instance.ImproveMagnitLevel();
            }
        }
        else if (type == Bonus.BonusType.shield)
        {
            if (Model.instance.SpentCoins(Model.instance.powerUps.shieldLevelsCost[Model.instance.powerUps.curShieldLevel + 1] / priceDivider))
            {
                Model.instance.ImproveShieldLevel();
            }
        }
        else if (type == Bonus.BonusType.candy_rain)
        {
            if (Model.instance.SpentCoins(Model.instance.powerUps.rainLevelsCost[Model.instance.powerUps.curRainLevel + 1] / priceDivider))
            {
                Model.instance.ImproveRainLevel();
            }
        }
        else if (type == Bonus.BonusType.coin10)
        {
            if (Model.instance.SpentCoins(Model.instance.powerUps.superCoinLevelsCost[Model.instance.powerUps.curSuperCoinLevel + 1] / priceDivider))
            {
                Model.instance.ImproveSuperCoinLevel();
            }
        }
        else if (type == Bonus.BonusType.double_gun)
        {
            if (Model.instance.SpentCoins(Model.instance.powerUps.doubleGunLevelsCost[Model.instance.powerUps.curDoubleGunLevel + 1] / priceDivider))
            {
                Model.instance.ImproveDoubleGunLevel();
            }
        }
		UpdateContent();
        // Cleared whether or not the purchase went through.
        curImpruving = null;
	}
}
