using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The scene between a chapter list and a study: its dispatcher, which loads the study scene.</summary>
		static partial void StudyManager()
		{
			Engine.Scenes["StudyManager"] = () =>
			{
				Obj("StudyManager", null, typeof(global::StudyManager));
				Obj("Perform", null, typeof(Perform));
			};
		}
	}
}
