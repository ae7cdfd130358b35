/*
 * An empty behaviour; blade hits are detected elsewhere by the "Knife" tag, not by this type.
 */
using FenriNex;
using UnityEngine;

public class Knife : MonoBehaviour
{
}
