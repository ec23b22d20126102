using UnityEngine;

/// <summary>
/// Build-wide settings, read and set all over; the start may set Platform before the first scene
/// loads.
/// </summary>
public static class Config {

	public enum PLATFORM { CARDBOARD, OVR, OCULUS_GO }
	public enum DORITOSUNLOCK { REGULAR, CHEESE, COOL, PAPRIKA, PEPPER }
	public enum Devicenames { LOWEND, HIGHEND, RIFT_CV1 }

	public static PLATFORM Platform = PLATFORM.OCULUS_GO;
	// Set by a promo code, read by the next game's pools and gun unlocker.
	public static DORITOSUNLOCK DoritosUnlock = DORITOSUNLOCK.REGULAR;
	// GetDeviceName sets it on load; like it, anything not known as low end counts as high end.
	public static Devicenames deviceName = Devicenames.HIGHEND;
}
