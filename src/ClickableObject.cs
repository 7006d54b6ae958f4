/*
 * Declares ClickableObject, a contract with one parameterless method, doClick.
 */
using UnityEngine;

public interface ClickableObject
{
	void doClick();
}
