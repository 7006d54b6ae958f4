/*
 * Declares ObstacleInterface, a contract with one parameterless method, setDefault.
 */
using UnityEngine;

public interface ObstacleInterface
{
	void setDefault();
}
