/*
 * One starter-boost item in the shop. It localizes its name and description by system language and
 * shows the boost's cost, halved when the half_price PlayerPrefs key exists. Once the boost is
 * activated, the price is replaced by the max-level label and the collider is turned off. A tap
 * that doesn't drag marks this item as current and opens the confirmation popup. Activate then
 * charges coins, activates the boost on success, refreshes the display, clears the current item
 * and saves the boost state.
 */
using UnityEngine;

public class StarterShopComponent : MonoBehaviour
{
    public Numbers costTF;

    public UnityEngine.GameObject price;

    public UnityEngine.GameObject maxLevelLable;

    public Bonus.BonusType type;

    public string[] nameEnRuSp;
    public UnityEngine.UI.Text nameTF;

    public string[] descriptionEnRuSp;
    public UnityEngine.UI.Text descriptionTF;

    /// <summary>
    /// Index into the name and description arrays: 0 English, 1 Russian, 2 Spanish, so each array
    /// needs three entries.
    /// </summary>
    int langIndex;

    /// <summary>
    /// Static: the item awaiting confirmation, set on tap and cleared at the end of Activate.
    /// </summary>
    public static StarterShopComponent curentStarterShipngItem;

    void Start()
    {
        maxLevelLable.SetActive(false);

        if (Application.systemLanguage == SystemLanguage.Spanish)
            langIndex = 2;

        else if (Application.systemLanguage == SystemLanguage.Russian)
            langIndex = 1;

        else
            langIndex = 0;

        UpdateContent();
        nameTF.text = nameEnRuSp[langIndex];
        descriptionTF.text = descriptionEnRuSp[langIndex];
    }

    void OnEnable()
    {
        UpdateContent();
    }

    public void UpdateContent()
    {
        // Returns while Model isn't set yet, so OnEnable can run before it exists.
        if (Model.instance == null)
            return;

        int cost = 0;
        // The halving uses integer division; for example, a cost of 25 shows as 12.
        bool halfPrice = PlayerPrefs.HasKey("half_price");

        switch (type)
        {
            case Bonus.BonusType.fastStart:

                cost = Model.instance.startBoosts.FastStart.cost;
                costTF.DrawDigits((halfPrice ? cost / 2 : cost).ToString());

                // Once activated, the price hides, the max label shows and the collider is
                // disabled so the item can't be tapped again.
                price.SetActive(!Model.instance.startBoosts.FastStart.isActivated);
                maxLevelLable.SetActive(Model.instance.startBoosts.FastStart.isActivated);
                collider2D.enabled = !Model.instance.startBoosts.FastStart.isActivated;

                break;

            case Bonus.BonusType.candy_x2:

                cost = Model.instance.startBoosts.CandyX2.cost;
                costTF.DrawDigits((halfPrice ? cost / 2 : cost).ToString());
                price.SetActive(!Model.instance.startBoosts.CandyX2.isActivated);
                maxLevelLable.SetActive(Model.instance.startBoosts.CandyX2.isActivated);

                collider2D.enabled = !Model.instance.startBoosts.CandyX2.isActivated;
                break;

            case Bonus.BonusType.secondChanse:

                cost = Model.instance.startBoosts.SecondChance.cost;
                costTF.DrawDigits((halfPrice ? cost / 2 : cost).ToString());
                price.SetActive(!Model.instance.startBoosts.SecondChance.isActivated);
                maxLevelLable.SetActive(Model.instance.startBoosts.SecondChance.isActivated);

                collider2D.enabled = !Model.instance.startBoosts.SecondChance.isActivated;
                break;

            case Bonus.BonusType.antiTrap:

                cost = Model.instance.startBoosts.AntiTrap.cost;
                costTF.DrawDigits((halfPrice ? cost / 2 : cost).ToString());
                price.SetActive(!Model.instance.startBoosts.AntiTrap.isActivated);
                maxLevelLable.SetActive(Model.instance.startBoosts.AntiTrap.isActivated);

                collider2D.enabled = !Model.instance.startBoosts.AntiTrap.isActivated;
                break;

            // Any other bonus type leaves the display unchanged.
            default:
                break;
        }
    }

    Vector3 startPressPos;

    void Update()
    {
        // Records where any left-button press starts, anywhere on screen, for the drag check on
        // release.
        if (Input.GetMouseButtonDown(0))
        {
            startPressPos = Input.mousePosition;
        }
    }

    void OnMouseUpAsButton()
    {
        // Ignores the release when the pointer moved more than 5% of the screen height; for
        // example, 54 px on a 1080 px screen, so drags and scrolls don't open the popup.
        if (Vector3.Distance(startPressPos, Input.mousePosition) > Screen.height * 0.05f)
            return;

        curentStarterShipngItem = this;
        UIController.instance.OnShowStarterConfirmPopup();
    }

    /// <summary>
    /// Charges the shown cost, halved when half_price is set; on a failed payment nothing is
    /// activated.
    /// </summary>
    public void Activate()
    {
        // Uses the same halving as the display, so the amount charged matches the shown price; 25
        // charges 12.
        int priceDivider = PlayerPrefs.HasKey("half_price") ? 2 : 1;
        switch (type)
        {
            case Bonus.BonusType.fastStart:

                // Activation depends on SpentCoins returning true; when payment fails, the flag
                // stays as it was.
                if (Model.instance.SpentCoins(Model.instance.startBoosts.FastStart.cost / priceDivider))
                    Model.instance.startBoosts.FastStart.isActivated = true;

                break;

            case Bonus.BonusType.candy_x2:

                if (Model.instance.SpentCoins(Model.instance.startBoosts.CandyX2.cost / priceDivider))
                    Model.instance.startBoosts.CandyX2.isActivated = true;

                break;

            case Bonus.BonusType.secondChanse:

                if (Model.instance.SpentCoins(Model.instance.startBoosts.SecondChance.cost / priceDivider))
                    Model.instance.startBoosts.SecondChance.isActivated = true;

                break;

            case Bonus.BonusType.antiTrap:

                if (Model.instance.SpentCoins(Model.instance.startBoosts.AntiTrap.cost / priceDivider))
                    Model.instance.startBoosts.AntiTrap.isActivated = true;

                break;

            default:
                break;
        }

        // Refreshes the item, clears the pending selection and persists all starter boosts, in
        // that order, whatever the payment result.
        UpdateContent();
        curentStarterShipngItem = null;

        Model.instance.SaveStarterBoostsState();
    }
}
