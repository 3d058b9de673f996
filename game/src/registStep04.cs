/*
 * Sets up the fourth sign-up step when RegistSubmit sends NeedEmailAuth after registration
 * succeeds. The email step is shown for "Y" and hidden for "N". The business code
 * AcademySelectButton.strBZ then chooses the second panel. Codes 1, 3 and 5 show the FC panel with
 * class-assignment text. Code 2 shows the B2BC panel with parts of it hidden. Codes 4 and 6 show
 * the FC panel with visit-homepage text. For FC codes, a parent (member type 2) or teacher (4)
 * gets a different first label and an empty second label. Any other code leaves both panels
 * unchanged.
 */
using System;
using UnityEngine;

public class registStep04 : MonoBehaviour
{
    public GameObject step1;
    public GameObject step2_B2BC_B2C;
    public GameObject step2_B2C_FC;

    void Start()
    {

    }

    void NeedEmailAuth(string strEmailAuthState)
    {
        // Values other than "Y" or "N" leave step1 in its current state.
        if (strEmailAuthState == "Y")
        {
            step1.SetActive(true);
        }
        else if (strEmailAuthState == "N")
        {
            step1.SetActive(false);
        }

        // Each FC branch turns off the other panel, so only one second-step panel is visible
        // afterwards.
        if ("1".Equals(AcademySelectButton.strBZ) || "3".Equals(AcademySelectButton.strBZ) ||"5".Equals(AcademySelectButton.strBZ))
        {
            step2_B2C_FC.SetActive(true);
            step2_B2BC_B2C.SetActive(false);

            UILocalize label_FC_1 = step2_B2C_FC.transform.FindChild("Label_FC_1").GetComponent<UILocalize>() as UILocalize;
            label_FC_1.key = "MAIN_MSG_JOIN_ASSIGN_CLASS";
            label_FC_1.Localize();

            UILocalize label_FC_2 = step2_B2C_FC.transform.FindChild("Label_FC_2").GetComponent<UILocalize>() as UILocalize;
            label_FC_2.key = "MAIN_MSG_JOIN_ASSIGN_CLASS_USE";
            label_FC_2.Localize();

            step2_B2C_FC.transform.FindChild("label_step2_homepage").GetComponent<UILabel>().text = AcademySelectButton.strHomePageVal;

            // This override runs after the default keys are set, so for a parent the
            // family-contract text replaces the class-assignment text.
            if (RegistSubmit.iMemberType == 2)
            {
                UILocalize label_family_l = step2_B2C_FC.transform.FindChild("Label_FC_1").GetComponent<UILocalize>() as UILocalize;
                label_family_l.key = "MAIN_MSG_JOIN_FAMILY_CONTRACT";
                label_family_l.Localize();

                step2_B2C_FC.transform.FindChild("Label_FC_2").GetComponent<UILabel>().text = string.Empty;
            }

            if (RegistSubmit.iMemberType == 4)
            {
                UILocalize label_admin_l = step2_B2C_FC.transform.FindChild("Label_FC_1").GetComponent<UILocalize>() as UILocalize;
                label_admin_l.key = "MAIN_MSG_JOIN_ADMIN_CERTIFICATION";
                label_admin_l.Localize();

                step2_B2C_FC.transform.FindChild("Label_FC_2").GetComponent<UILabel>().text = string.Empty;
            }
        }
        else if ("2".Equals(AcademySelectButton.strBZ))
        {
            step2_B2BC_B2C.SetActive(true);
            step2_B2C_FC.SetActive(false);

            step2_B2BC_B2C.transform.FindChild("label_step2_homepage").GetComponent<UILabel>().text = AcademySelectButton.strHomePageVal;
            // Only the homepage label stays visible on the B2BC panel; its two text labels and the
            // check sprite are hidden.
            step2_B2BC_B2C.transform.FindChild("Label_B2BC_1").gameObject.SetActive(false);
            step2_B2BC_B2C.transform.FindChild("Label_B2BC_2").gameObject.SetActive(false);
            step2_B2BC_B2C.transform.FindChild("Sprite (in_check_type01on)").gameObject.SetActive(false);
        }
        else if ("4".Equals(AcademySelectButton.strBZ) || "6".Equals(AcademySelectButton.strBZ))
        {
            step2_B2C_FC.SetActive(true);
            step2_B2BC_B2C.SetActive(false);

            UILocalize label_FC_1 = step2_B2C_FC.transform.FindChild("Label_FC_1").GetComponent<UILocalize>() as UILocalize;
            // These codes use a single homepage message; the second label is cleared, not given a
            // key.
            label_FC_1.key = "MAIN_MSG_JOIN_VISIT_HOMEPAGE";
            label_FC_1.Localize();

            step2_B2C_FC.transform.FindChild("Label_FC_2").GetComponent<UILabel>().text = string.Empty;
            step2_B2C_FC.transform.FindChild("label_step2_homepage").GetComponent<UILabel>().text = AcademySelectButton.strHomePageVal;

            // Same parent and teacher overrides as in the first branch, applied over the
            // visit-homepage text.
            if (RegistSubmit.iMemberType == 2)
            {
                UILocalize label_family_l = step2_B2C_FC.transform.FindChild("Label_FC_1").GetComponent<UILocalize>() as UILocalize;
                label_family_l.key = "MAIN_MSG_JOIN_FAMILY_CONTRACT";
                label_family_l.Localize();

                step2_B2C_FC.transform.FindChild("Label_FC_2").GetComponent<UILabel>().text = string.Empty;
            }

            if (RegistSubmit.iMemberType == 4)
            {
                UILocalize label_admin_l = step2_B2C_FC.transform.FindChild("Label_FC_1").GetComponent<UILocalize>() as UILocalize;
                label_admin_l.key = "MAIN_MSG_JOIN_ADMIN_CERTIFICATION";
                label_admin_l.Localize();

                step2_B2C_FC.transform.FindChild("Label_FC_2").GetComponent<UILabel>().text = string.Empty;
            }
        }
    }
}
