/*
 * Callback signature that takes a Unity GameObject and returns nothing.
 */
using UnityEngine;
public delegate void ClickDelegate(GameObject gameObject);
