/*
 * On start, calls Zipper.Zip with a fixed file path inside Application.persistentDataPath.
 */
using UnityEngine;
using System.IO;

public class ZipTest : MonoBehaviour
{
	void Start(){
		string path = Application.persistentDataPath+Path.DirectorySeparatorChar+"C000072653_20130828194306_3.wav";
		Zipper.Zip(path);
	}
}
