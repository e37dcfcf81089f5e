using UnityEngine;

// Attribute used to show the name of the variable only
public class NameOnly : PropertyAttribute { }
