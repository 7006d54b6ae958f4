/*
 * Enums for directions and tile kinds. TILE_TYPE values depend on position, so inserting a member
 * shifts the number of every later one, including values Unity has already serialized.
 */
using UnityEngine;


[UnityEngine.SerializeField]
public enum RLUP
{
	right, left, up, down
}

public enum TILE_TYPE
{
	EMPTY, WALL, START, FINISH, WATER_X, WATER_Y, JUMP_RIGHT, JUMP_LEFT, JUMP_UP, JUMP_DOWN, COIN, WALL_BIG, BUTTON_RED,
	OBSTACLE_RED, BUTTON_GREEN, OBSTACLE_GREEN, BRIDGE_START_LEFT, BRIDGE_START_RIGHT, BRIDGE_START_UP, BRIDGE_START_DOWN, GROUND_LEVEL_2, WATER,
	START_DOWN, START_LEFT, START_RIGHT, BIG_JUMP_UP, BIG_JUMP_DOWN, BIG_JUMP_LEFT, BIG_JUMP_RIGHT, OBSTACLE_RED_DOWN, OBSTACLE_GREEN_DOWN, ICE, BOMB
}
