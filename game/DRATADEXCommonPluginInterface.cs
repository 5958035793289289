/*
 * Declares an empty public class with no members or behavior.
 */
using UnityEngine;

public class DRATADEXCommonPluginInterface
{
}
