// Plain stand-in for the device plugin that asks whether an app package is installed: nothing is
// installed unless a test adds the package to Installed.
using System.Collections.Generic;
using UnityEngine;

public class InstallCheckPlugin : MonoBehaviour {
	public static readonly HashSet<string> Installed = new HashSet<string>();

	public bool isInstalled(string pkg) {
		return Installed.Contains(pkg);
	}
}
