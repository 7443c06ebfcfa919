using UnityEngine;

/// <summary>
/// An Invoker on its own component, fired by UI toggles and sliding popups.
/// </summary>
public class InvokerComponent : MonoBehaviour
{
	public Invoker invoker = new Invoker("Invoker", false);

	public void Fire()
	{
		invoker.Fire(false);
	}
}
