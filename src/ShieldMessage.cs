using UnityEngine;

/// <summary>
/// Shield notice that returns itself to the pool three seconds after Play.
/// </summary>
public class ShieldMessage : SimpleText {
	public void Play() {
		// Hud may pool it sooner through destroyShieldMessage; this timer still runs afterward,
		// until a new Play restarts it.
		CancelInvoke("Recycle");
		Invoke("Recycle", 3.0f);
	}
	private void Recycle() {
		ObjectPool.instance.PoolObject<ShieldMessage>(this);
	}
}
