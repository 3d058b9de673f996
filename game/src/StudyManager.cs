using System.Collections;
using UnityEngine;

/// <summary>
/// The StudyManager scene's dispatcher: every way into a study (a chapter or sentence of the chapter
/// list, a mode change, a tutorial replay) loads this scene, and it loads the study scene of
/// ValueManager's study_kind. Sentence making, listening, dictation and speed vocabulary play their
/// tutorial scene until the mode's *_TUTORIAL_PLAYED flag is "Y" (listening has only its basic one);
/// vocabulary and speaking show theirs inside the study scene. A mission (mission_seq other than "0")
/// plays words in VocaMission and sentences in the basic scene, the two that play missions.
/// </summary>
public class StudyManager : MonoBehaviour
{
	void Start()
	{
		if (SceneManager.getInstance() != null)
			SceneManager.getInstance().LoadScene(StudyScene().Attribute());
	}

	static Scene StudyScene()
	{
		Hashtable values = ValueManager.getInstance.hashValue;
		bool mission = !values.getObject("mission_seq", "0").ToString().Equals("0");
		switch (values.getObject("study_kind", string.Empty).ToString())
		{
			case "gram":
				if (mission || Basic("SENTENCE"))
					return Played("SENTENCE_BASIC") ? Scene.SC_SM_BAS : Scene.SC_SM_BAS_TUT;
				return Played("SENTENCE") ? Scene.SC_SM_EXP : Scene.SC_SM_EXP_TUT;
			case "speak":
				return Scene.SC_SP;
			case "lc":
				return Played("LISTENING_BASIC") ? Scene.SC_LISTENING : Scene.SC_LISTENING_TUT;
			case "dic":
				return Played(Basic("DICTATION") ? "DICTATION_BASIC" : "DICTATION") ? Scene.SC_DT : Scene.SC_DT_TUT;
			case "svoca":
				return Played(Basic("SPEEDVOCA") ? "SPEEDVOCA_BASIC" : "SPEEDVOCA") ? Scene.SC_SVO : Scene.SC_SVO_TUT;
			default:
				return mission ? Scene.SC_VC_MISSION : Scene.SC_VC;
		}
	}

	static bool Basic(string study)
	{
		return "BASIC".Equals(PlayerPrefs.GetString(study + "_MODE"));
	}

	static bool Played(string tutorial)
	{
		return "Y".Equals(PlayerPrefs.GetString(tutorial + "_TUTORIAL_PLAYED"));
	}
}
