using System.Collections;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

public static class AddressablesHelper
{
	/// <summary>
	/// Coroutine that ends once every handle is done.
	/// </summary>
	public static IEnumerator WaitForHandles<T>(List<AsyncOperationHandle<T>> handles) {
		while (!handles.TrueForAll(handle => handle.IsDone)) {
			yield return null;
		}
	}
}
