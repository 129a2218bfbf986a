/*
 * Runs the tool shop page: the player ticks items, sees a running seed total and buys them all at
 * once. OnOpenPurchase hides the side menu, shows the page and fills each item's quantity and cost
 * from ToolUtils. Each Buy* handler flips its item's flag, adds or removes that item's cost from
 * totalSpend, and then calls DisplaySeedTotals to redraw the totals. BuyTool prices the flagged
 * items again, and if the player can afford them it raises each tool's level, takes the seeds and
 * writes a journal entry. purchaseIsOpen is static, so every instance reports the same open state.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenPurchase : MonoBehaviour {
    private static bool purchaseIsOpen = false;
    private Animator menuContentPanel;
    private GameObject menuPanelMask;
    private GameObject DSTMask;

    //variables used in the shopping cart
    private bool buyWater = false;
    private bool buyLight = false;
    private bool buyFertilizer = false;
    private bool buyTime = false;
    private bool buyTarp = false;
    private bool buyGreenhouse = false;
    /// <summary>
    /// Seed cost of the ticked items, kept in step with the flags by the Buy* handlers;
    /// OnOpenPurchase sets it back to 0.
    /// </summary>
    private int totalSpend = 0;
    private Text messageText;
    private string shoppingTotalText = "Total spend so far : ";
    private string shoppingTextErrorMessage = "Purchase Tools : You do not have enough seeds to purchase items";
    private string shoppingTextSuccessMessage = "Purchase Tools : Item(s) successfully purchased";
    private string shoppingTextEmptyMessage = "Purchase Tools : You have an empty basket";

    void Start()
    {
        //Get the animator component for the side menu
        menuContentPanel = MyGameObjectManagement.GetMenuAnimator();

        //The mask prevents clicking events in 3d space
        menuPanelMask = MyGameObjectManagement.GetMenuPanelMask();

        //DSTMask prevents clicks on the text, back buttons etc
        DSTMask = MyGameObjectManagement.GetDSTPanelMask();
    }

    public bool IsPurchaseOpen()
    {
        return purchaseIsOpen;
    }

    public void OnOpenPurchase()
    {
        // Starts the basket at zero cost; the item flags are cleared in OnClosePurchase, so a
        // reopened page starts with nothing ticked.
        totalSpend = 0;
        // Setting isHiddenMenu to true slides the side menu away while the shop page is shown, and
        // its mask is switched off.
        menuContentPanel.SetBool("isHiddenMenu", true);
        menuPanelMask.SetActive(false);
        MyGameObjectManagement.GetPurchasePage().SetActive(true);

        purchaseIsOpen = true;
        MyWindowManagement.purchaseOpen = true;

        MyUIUtils.ShowButton("ClosePurchase", Color.black);
        MyUIUtils.ShowButton("BuyPurchase", Color.black);
        Text dt = MyUIUtils.ShowText("AvailableSeeds", Color.black);
        dt.text = SeedUtils.GetSeedCount() + " Seeds";

        //No colouring for Available and total
        dt = MyUIUtils.ShowText("RemainingSeeds", Color.black);
        dt.text = SeedUtils.GetSeedCount() + " Seeds";
        dt = MyUIUtils.ShowText("TotalSpend", Color.black);
        dt.text = SeedUtils.GetSeedCount() + " Seeds";

        MyUIUtils.ShowButton("BuyWater", Color.white);
        dt = MyUIUtils.ShowText("WaterQuantity", Color.white);
        dt.text = ToolUtils.water.GetIncrement() + "mm of water";
        dt = MyUIUtils.ShowText("WaterCost", Color.white);
        dt.text = ToolUtils.water.GetCost() + " seeds";

        MyUIUtils.ShowButton("BuyLight", Color.white);
        dt = MyUIUtils.ShowText("LightQuantity", Color.white);
        dt.text = ToolUtils.lightbulb.GetIncrement() + "hours of light";
        dt = MyUIUtils.ShowText("LightCost", Color.white);
        dt.text = ToolUtils.lightbulb.GetCost() + " seeds";

        MyUIUtils.ShowButton("BuyFertilizer", Color.white);
        dt = MyUIUtils.ShowText("FertilizerQuantity", Color.white);
        dt.text = ToolUtils.fertilizer.GetIncrement() + "g of fertilizer";
        dt = MyUIUtils.ShowText("FertilizerCost", Color.white);
        dt.text = ToolUtils.fertilizer.GetCost() + " seeds";

        MyUIUtils.ShowButton("BuyTarp", Color.white);
        dt = MyUIUtils.ShowText("TarpQuantity", Color.white);
        dt.text = ToolUtils.tarp.GetIncrement() + " hours";
        dt = MyUIUtils.ShowText("TarpCost", Color.white);
        dt.text = ToolUtils.tarp.GetCost() + " seeds";

        MyUIUtils.ShowButton("BuyGreenhouse", Color.white);
        dt = MyUIUtils.ShowText("GreenhouseQuantity", Color.white);
        dt.text = ToolUtils.greenhouse.GetIncrement() + " hours";
        dt = MyUIUtils.ShowText("GreenhouseCost", Color.white);
        dt.text = ToolUtils.greenhouse.GetCost() + " seeds";

        messageText = MyUIUtils.ShowText("PurchaseMessage", Color.black);

        // DisplaySeedTotals rewrites the three seed labels set above and writes to messageText, so
        // it must run after messageText is fetched.
        DisplaySeedTotals();

        shoppingTextSuccessMessage = shoppingTextEmptyMessage;
        messageText.text = shoppingTextSuccessMessage;
        MyWindowManagement.CloseAllOpenWindows(MyWindowManagement.myWindow.purchase);
    }

    public void OnClosePurchase()
    {
        // Turns the mask over the text and back buttons on again, as OpenMenu does when the menu
        // closes.
        DSTMask.SetActive(true);

        MyUIUtils.HideButton("ClosePurchase");
        MyUIUtils.HideButton("BuyPurchase");
        MyUIUtils.HideText("AvailableSeeds");
        MyUIUtils.HideText("PurchaseMessage");

        MyUIUtils.HideButton("BuyWater");
        MyUIUtils.HideButton("BuyLight");
        MyUIUtils.HideButton("BuyFertilizer");
        MyUIUtils.HideButton("BuyTarp");
        MyUIUtils.HideButton("BuyGreenhouse");

        MyGameObjectManagement.GetPurchasePage().SetActive(false);
        purchaseIsOpen = false;

        // totalSpend is left as it is here; OnOpenPurchase zeroes it before the page is used
        // again.
        buyWater = false;
        buyLight = false;
        buyFertilizer = false;
        buyTime = false;
        buyTarp = false;
        buyGreenhouse = false;

        MyWindowManagement.purchaseOpen = false;

        shoppingTextSuccessMessage = shoppingTextEmptyMessage;
    }

    public void BuyWater()
    {
        // Each press toggles the item in the basket: its cost is added when it turns on and taken
        // off when it turns off, so totalSpend stays the sum of ticked items. For example, water
        // costing 5 pressed twice gives 0, then 5, then 0. The other Buy* handlers follow the same
        // pattern.
        buyWater = !buyWater;
        Debug.Log("BuyWater : " + buyWater);
        // The item's spend label is shown and shows either the item's cost or 0.
        Text dt = MyUIUtils.ShowText("WaterSpend", Color.black);
        if (buyWater)
        {
            totalSpend += ToolUtils.water.GetCost();
            dt.text = ToolUtils.water.GetCost() + " Seeds";
        }
        else
        {
            totalSpend -= ToolUtils.water.GetCost();
            dt.text = " 0 Seeds";
        }
        DisplaySeedTotals();
    }

    public void BuyLight()
    {
        // Same toggle pattern as BuyWater, for the lightbulb tool.
        buyLight = !buyLight;
        Debug.Log("BuyLight : " + buyLight);
        Text dt = MyUIUtils.ShowText("LightSpend", Color.black);
        if (buyLight)
        {
            totalSpend += ToolUtils.lightbulb.GetCost();
            dt.text = ToolUtils.lightbulb.GetCost() + " Seeds";
        }
        else
        {
            totalSpend -= ToolUtils.lightbulb.GetCost();
            dt.text = " 0 Seeds";
        }
        DisplaySeedTotals();
    }

    public void BuyFertilizer()
    {
        buyFertilizer = !buyFertilizer;
        Debug.Log("BuyFertilizer : " + buyFertilizer);
        Text dt = MyUIUtils.ShowText("FertilizerSpend", Color.black);
        if (buyFertilizer)
        {
            totalSpend += ToolUtils.fertilizer.GetCost();
            dt.text = ToolUtils.fertilizer.GetCost() + " Seeds";
        }
        else
        {
            totalSpend -= ToolUtils.fertilizer.GetCost();
            dt.text = " 0 Seeds";
        }
        DisplaySeedTotals();
    }

    public void BuyTarp()
    {
        // Same toggle pattern, for the tarp; the journal entry calls this item a cover.
        buyTarp = !buyTarp;
        Text dt = MyUIUtils.ShowText("TarpSpend", Color.black);
        Debug.Log("BuyTarp : " + buyTarp);
        if (buyTarp)
        {
            totalSpend += ToolUtils.tarp.GetCost();
            dt.text = ToolUtils.tarp.GetCost() + " Seeds";
        }
        else
        {
            totalSpend -= ToolUtils.tarp.GetCost();
            dt.text = " 0 Seeds";
        }
        DisplaySeedTotals();
    }

    public void BuyGreenhouse()
    {
        buyGreenhouse = !buyGreenhouse;
        Text dt = MyUIUtils.ShowText("GreenhouseSpend", Color.black);
        Debug.Log("BuyGreenhouse : " + buyGreenhouse);
        if (buyGreenhouse)
        {
            totalSpend += ToolUtils.greenhouse.GetCost();
            dt.text = ToolUtils.greenhouse.GetCost() + " Seeds";
        }
        else
        {
            totalSpend -= ToolUtils.greenhouse.GetCost();
            dt.text = " 0 Seeds";
        }
        DisplaySeedTotals();
    }

    /// <summary>
    /// Redraws the available, remaining and total labels from the live seed count and totalSpend.
    /// It also replaces messageText with the running total, overwriting any earlier message.
    /// </summary>
    private void DisplaySeedTotals()
    {
        Text dt = MyUIUtils.ShowText("AvailableSeeds", Color.black);
        dt.text = SeedUtils.GetSeedCount() + " Available Seeds";
        dt = MyUIUtils.ShowText("RemainingSeeds", Color.black);
        // Evaluated left to right, so the subtraction is done as integers before the text is
        // appended. With 20 seeds and 8 spent, the label reads "12 Remaining Seeds"; with 5 seeds
        // and 8 spent, it reads "-3 Remaining Seeds".
        dt.text = SeedUtils.GetSeedCount() - totalSpend + " Remaining Seeds";
        dt = MyUIUtils.ShowText("TotalSpend", Color.black);
        dt.text = " TOTAL " + totalSpend + " Seeds";
        messageText.text = shoppingTotalText + totalSpend;
    }

    public void BuyTool()
    {
        // Sums the cost of every flagged item, read fresh from ToolUtils rather than taken from
        // totalSpend.
        int totalCost = 0;

        if (buyWater) totalCost += ToolUtils.water.GetCost();
        if (buyLight) totalCost += ToolUtils.lightbulb.GetCost();
        if (buyFertilizer) totalCost += ToolUtils.fertilizer.GetCost();
        if (buyTime) totalCost += ToolUtils.time.GetCost();
        if (buyTarp) totalCost += ToolUtils.tarp.GetCost();
        if (buyGreenhouse) totalCost += ToolUtils.greenhouse.GetCost();

        Debug.Log("BuyTool : totalCost " + totalCost + " > " + SeedUtils.GetSeedCount() + " GetSeedCount()");

        // Only a cost strictly above the seed count is refused: with 10 seeds, a basket costing 10
        // is bought and leaves 0.
        if (totalCost > SeedUtils.GetSeedCount())
        {
            Debug.Log("BuyTools : Not enough seeds to purchase items");
            messageText.text = shoppingTextErrorMessage;
        }
        else
        {
            Debug.Log("BuyTools : Success!!!!!!!!!!!!!!!!!!!!!!!!!!");
            //write the entry in the journal
            JournalStringEntry journalEntry = new JournalStringEntry();
            // The colons are escaped so they print as literal colons instead of the culture's time
            // separator.
            journalEntry.dateAndTime = System.DateTime.Now.ToString("yyyy-MM-dd-HH\\:mm\\:ss");

            string entryText = "You bought ";

            if (buyWater)
            {
                ToolUtils.water.IncrementLevel();
                // Calling the toggle handler after raising the level flips the flag off, subtracts
                // the cost from totalSpend and sets the item's label to 0. Once every bought item
                // has gone through this, the basket is empty and totalSpend is 0. Each later check
                // reads its own flag, so these calls don't affect which other items are bought.
                BuyWater();
                entryText += ": water";
            }

            if (buyLight)
            {
                ToolUtils.lightbulb.IncrementLevel();
                BuyLight();
                entryText += ": light";
            }

            if (buyFertilizer)
            {
                ToolUtils.fertilizer.IncrementLevel();
                BuyFertilizer();
                entryText += ": fertilizer";
            }

            if (buyTime)
            {
                ToolUtils.time.IncrementLevel();
            }

            if (buyTarp)
            {
                ToolUtils.tarp.IncrementLevel();
                BuyTarp();
                entryText += ": cover";
            }

            if (buyGreenhouse)
            {
                ToolUtils.greenhouse.IncrementLevel();
                BuyGreenhouse();
                entryText += ": greenhouse";
            }

            messageText.text = shoppingTextSuccessMessage;
            // A negative increment takes the cost off the seed count; for example, 20 seeds and a
            // cost of 12 leave 8.
            SeedUtils.IncrementSeedCount(-totalCost);

            Text dt = MyUIUtils.ShowText("AvailableSeeds", Color.white);
            dt.text = SeedUtils.GetSeedCount() + " Seeds";

            var oldText = entryText;
            // Buying water and light for 12 gives "You bought : water: light: at a cost of 12
            // seeds".
            entryText = oldText + ": at a cost of " + totalCost + " seeds";
            journalEntry.description = entryText;

            journalEntry.health = "Health: " + GrowthUtils.GetCurrentHealthValue() + "% (+0%)";

            // This is read after the deduction, so the example above records "8(-12)".
            journalEntry.seed = SeedUtils.GetSeedCount() + "(-" + totalCost + ")";

            journalEntry.icon = JournalFile.purchaseIcon.ToString();
            journalEntry.seedIcon = JournalFile.seedIcon.ToString();

            // The entry is appended to the journal named by GlobalControl's currentJournal.
            JournalFile.AddEntryToJournalFile(GlobalControl.Instance.currentJournal, journalEntry);

            messageText.text = entryText;
            // Redraws the totals with the lower seed count and totalSpend back at 0; this also
            // overwrites messageText with the running total.
            DisplaySeedTotals();
        }
    }
}
