/*
 * An empty PropertyAttribute that only marks fields and holds no data of its own.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute { } 
