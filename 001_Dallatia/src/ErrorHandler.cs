using System;
using UnityEngine;

/// <summary>
/// The launcher's error sink; Add may be called from any thread.
/// </summary>
public abstract class ErrorHandler: MonoBehaviour{
	public abstract void Add(Exception ex);
}
