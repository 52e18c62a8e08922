/*
 * Hides this trigger object a fixed delay after the player leaves it, and on the player entering a
 * "Guild"-tagged trigger, steps a Canvas panel through a sequence driven by Global.curGuild. Both
 * paths share Global state with other scripts, setting Global.isChangeRoad on exit and advancing
 * Global.curGuild on entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class Disable : MonoBehaviour
{
    public bool mIsChange;
    private bool mIsGuild;

    void OnEnable()
    {
         // Cleared on every enable, so it must be set again after each activation.
         mIsChange = false;
    }
    void Start()
    {
        // Reset only in Start, not OnEnable, so the panel update runs at most once per component
        // lifetime, even across re-enables.
        mIsGuild = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag.Equals("Player"))
        {
            if (mIsChange)
            {
                Global.isChangeRoad = true;
            }
            // Invoked by name, so renaming disable breaks this without a compile error.
            Invoke("disable",5.0f);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag.Equals("Player") && tag.Equals("Guild") && !mIsGuild)
        {
            mIsGuild = true;
            Transform pnGuild = GameObject.Find("Canvas").transform.GetChild(4);
            if (Global.curGuild == 0)
                pnGuild.gameObject.SetActive(true);
            else if(Global.curGuild == 6) pnGuild.gameObject.SetActive(false);
            // The label reads s_guild at the current index, before the increment below.
            pnGuild.GetChild(1).GetComponent<Text>().text = Global.s_guild[Global.curGuild] + "";
            // Value 0 has no case here and only shows the panel.
            switch (Global.curGuild )
            {
                case 1:
                    pnGuild.GetChild(2).eulerAngles = new Vector3(0, 0, -90);
                    break;

                case 2:
                    pnGuild.GetChild(2).gameObject.SetActive(false);
                        pnGuild.GetChild(0).gameObject.SetActive(true);
                    break;

                case 3:
                    pnGuild.GetChild(2).gameObject.SetActive(true);
                    pnGuild.GetChild(0).gameObject.SetActive(false);

                    pnGuild.GetChild(2).eulerAngles = new Vector3(0, 0, 0);
                    break;

                case 4:
                    pnGuild.GetChild(2).eulerAngles = new Vector3(0, 0, 180);
                    break;
                case 5:
                    pnGuild.GetChild(2).gameObject.SetActive(false);
                    break;
                case 6:
                     PlayerPrefs.SetInt(Global.GUILD, 1);
                    break;
            }
            // For example, a value of 3 shows child 2 upright, hides child 0, then becomes 4.
            Global.curGuild++;
        }
    }
    void disable()
    {
        // This cancels every pending invoke on this component, including extra ones queued by
        // repeated exits.
        CancelInvoke();
        if (!Global.isDeath)
        {
            if (!tag.Equals("Core"))
                transform.parent.gameObject.SetActive(false);
            else gameObject.SetActive(false);
        }
    }


}
