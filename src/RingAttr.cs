/*
 * An empty PropertyAttribute that only marks fields and holds no logic of its own.
 */
using UnityEngine;

public class RingAttr : PropertyAttribute { } 
