/*
 * Opens a slide that analyses the part of the tree the player tapped, using the names of the
 * objects the hit test returned. OnOpenSlide chooses one name and shows the slide page. For a leaf
 * or blossom, it builds text from TreeCreate's material index and from GrowthUtils' health and AQI
 * values, then loads a matching image tinted with that part's base colour. Any other object gets a
 * prompt and the trunk picture. OnCloseSlide hides the page and turns the click mask back on;
 * Start must run first to cache both masks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OpenSlide : MonoBehaviour {
    private GameObject menuPanelMask;
    private GameObject DSTMask;
    /// <summary>
    /// An instance field, unlike the static open flags used for purchase and settings, so each
    /// OpenSlide keeps its own state.
    /// </summary>
    private bool slideIsOpen = false;
    private string debugPath;
    private string debugFilename;

    // Use this for initialization
    void Start()
    {
        //The mask prevents clicking events in 3d space
        menuPanelMask = MyGameObjectManagement.GetMenuPanelMask();

        //DSTMask prevents clicks on the text, back buttons etc
        DSTMask = MyGameObjectManagement.GetDSTPanelMask();
    }

    public bool IsSlideOpen()
    {
        return slideIsOpen;
    }

    public void OnOpenSlide(string[] objectNames)
    {
        // An empty hit list returns before anything is shown.
        if (objectNames.Length < 1)
        {
            return;
        }

        string objectName = objectNames[0];

        //Guess which hit matches the required object from the hit test array
        int index;
        // Each name is cut at its first "(", so "Leaf3(Clone)" becomes "Leaf3". The loop stops at
        // the first name containing Blossom or Leaf; if none does, objectName is left as the last
        // name after cutting.
        foreach (var name in objectNames)
        {
            index = name.IndexOf("(");
            objectName = (index != -1) ? objectName = name.Substring(0, name.IndexOf("(")) : name;
            if (objectName.Contains("Blossom") || objectName.Contains("Leaf"))
            {
                break;
            }
        }

        menuPanelMask.SetActive(false);
        MyGameObjectManagement.GetSlidePage().SetActive(true);
        slideIsOpen = true;
        MyWindowManagement.slideOpen = true;

        MyUIUtils.ShowButton("SlideClose", Color.black);

        Image pic = MyUIUtils.ShowImage("SlideImage");

        Text slideData = MyUIUtils.ShowText("SlideData", Color.white);
        // Leaf is checked first, so a name containing both Leaf and Blossom is treated as a leaf.
        if (objectName.Contains("Leaf"))
        {
            // Material index 0 gives the healthy text; any other index gives the yellowing text.
            if (TreeCreate.currentLeafMaterialIndex == 0)
            {
                slideData.text = "Leaf shows no signs of extreme ill health. The overall health of the plant is ";
            }
            else
            {
                slideData.text = "Leaf shows signs of yellowing due to poor air quality use fertilizer. The overall health of the plant is ";
            }

            int health_value = GrowthUtils.GetCurrentHealthValue();
            int aqi_value = GrowthUtils.GetCurrentAQIValue();

            // The bands are above 95 excellent, 91 to 95 very good, 81 to 90 good, 61 to 80 fair,
            // and 60 or below poor. A health of exactly 90 therefore reads "good".
            if (health_value > 95)
            {
                slideData.text += "excellent. ";
            }
            else if (health_value > 90)
            {
                slideData.text += "very good, but you could probably check some of the weather values. ";
            }
            else if (health_value > 80)
            {
                slideData.text += "good, but you need to check the weather values. ";
            }
            else if (health_value > 60)
            {
                slideData.text += "fair, you urgently need to check the weather values. ";
            }
            else
            {
                slideData.text += "poor, your tree will not grow, you urgently need to check the weather values. ";
            }

            // The AQI value uses the same bands as health.
            if (aqi_value > 95)
            {
                slideData.text += "The AQI is excellent. ";
            }
            else if (aqi_value > 90)
            {
                slideData.text += "The AQI is very good, but you could probably check the AQI value and make improvements by using fertilizer.";
            }
            else if (aqi_value > 80)
            {
                slideData.text += "The AQI is good, but you need to check the AQI value and make improvements by using fertilizer.";
            }
            else if (aqi_value > 60)
            {
                slideData.text += "The AQI is fair, but you urgently need to check the AQI value and make improvements by using fertilizer.";
            }
            else
            {
                slideData.text += "The AQI is poor, your tree will not grow, you urgently need to check the AQI and use fertilizer.";
            }

            // The sprite path joins the tree name and material index, so oak with index 2 loads
            // "images/oak/Leaves2".
            pic.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/" + GlobalControl.Instance.currentTree + "/Leaves" + TreeCreate.currentLeafMaterialIndex);
            pic.GetComponent<Image>().color = TreeCreate.leafBaseColour;
        }
        else if (objectName.Contains("Blossom"))
        {
            if (TreeCreate.currentBlossomMaterialIndex == 0)
            {
                slideData.text = "Blossom shows no signs of extreme ill health. The overall health of the plant is ";
            }
            else
            {
                slideData.text = "Blossom shows signs of blossom end rot due to too much water, use the shield. The overall health of the plant is ";
            }

            int health_value = GrowthUtils.GetCurrentHealthValue();
            int aqi_value = GrowthUtils.GetCurrentAQIValue();

            if (health_value > 95)
            {
                slideData.text += "excellent. ";
            }
            else if (health_value > 90)
            {
                slideData.text += "very good, but you could probably check some of the weather values. ";
            }
            else if (health_value > 80)
            {
                slideData.text += "good, but you need to check the weather values. ";
            }
            else if (health_value > 60)
            {
                slideData.text += "fair, you urgently need to check the weather values. ";
            }
            else
            {
                slideData.text += "poor, your tree will not grow, you urgently need to check the weather values. ";
            }

            if (aqi_value > 95)
            {
                slideData.text += "The AQI is excellent. ";
            }
            else if (aqi_value > 90)
            {
                slideData.text += "The AQI is very good, but you could probably check the AQI value and make improvements by using fertilizer.";
            }
            else if (aqi_value > 80)
            {
                slideData.text += "The AQI is good, but you need to check the AQI value and make improvements by using fertilizer.";
            }
            else if (aqi_value > 60)
            {
                slideData.text += "The AQI is fair, but you urgently need to check the AQI value and make improvements by using fertilizer.";
            }
            else
            {
                slideData.text += "The AQI is poor, your tree will not grow, you urgently need to check the AQI and use fertilizer.";
            }

            // Blossom names containing Low load the multiple-bloom image; all other blossoms load
            // the single-bloom image for the same index.
            if (objectName.Contains("Low"))
            {
                pic.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/" + GlobalControl.Instance.currentTree + "/Bloom_mutiple" + TreeCreate.currentBlossomMaterialIndex);
            }
            else
            {
                pic.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/" + GlobalControl.Instance.currentTree + "/Bloom" + TreeCreate.currentBlossomMaterialIndex);
            }

            pic.GetComponent<Image>().color = TreeCreate.blossomBaseColour;
        }
        else
        {
            // Any other hit, such as the trunk, shows a prompt and the untinted trunk image.
            slideData.text = "Please click on a leaf or blossom to analyse the health of the tree";

            pic.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/" + GlobalControl.Instance.currentTree + "/trunk01");
            pic.GetComponent<Image>().color = Color.white;
        }
        
        // DSTMask stays off while the slide is open; OnCloseSlide turns it back on.
        DSTMask.SetActive(false);
    }

    public void OnCloseSlide()
    {
        // The mask comes back on before the page is hidden, reversing OnOpenSlide's last step.
        DSTMask.SetActive(true);

        MyUIUtils.HideText("SlideData");
        MyUIUtils.HideButton("SlideClose");

        MyGameObjectManagement.GetSlidePage().SetActive(false);
        slideIsOpen = false;
        MyWindowManagement.slideOpen = false;
    }
}
