/*
 * Empty base class that the level objects in these files derive from.
 */
using UnityEngine;

public class Entity : MonoBehaviour {}
