/*
 * Declares MonoDialog, a contract with one parameterless method, cancelAction.
 */
using UnityEngine;

public interface MonoDialog
{
	void cancelAction();
}
