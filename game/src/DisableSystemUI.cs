/// <summary>Hides the system navigation bar on devices that have one; a Windows PC has none.</summary>
public static class DisableSystemUI
{
	public static void DisableNavUI()
	{
	}
}
