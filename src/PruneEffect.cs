/*
 * Handles clicks on a tree part. In prune mode it counts the cut and asks TreeCreate to prune that
 * branch by name. With the microscope tool it opens a slide for the part and marks the microscope
 * as used.
 */
using UnityEngine;

public class PruneEffect : MonoBehaviour
{
    public static int pruneCount = 0;
    public static int microscopeCount = 0;

    private string debugFilename;
    private string debugPath;

    // Use this for initialization
    void Start()
    {
    }

    void OnMouseDown()
    {
        if (TreeCreate.GetPruneMode())
        {
            // Unity's ToString gives "name (UnityEngine.GameObject)", so the first piece is the
            // object's name, e.g. "Branch3"; a name that itself contains " (" is cut at its first
            // one.
            string[] splitString = gameObject.ToString().Split(new string[] { " (" }, System.StringSplitOptions.None);

            pruneCount++;
            TreeCreate.FindBranchToPrune(splitString[0]);
        }
        else if (TreeCreate.currentTool == TreeCreate.Tools.MicroscopeTool)
        {
            string[] splitString = gameObject.ToString().Split(new string[] { " (" }, System.StringSplitOptions.None);
            OpenSlide os = GameObject.Find("SlidePlaceHolder").GetComponent<OpenSlide>();
            os.OnOpenSlide(splitString);
            microscopeCount = 1;
        }
    }
}
