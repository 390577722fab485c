/*
 * Declares a plain class that has no fields or methods.
 */
using UnityEngine;

public class WebGLCopyAndPasteAPI
{
}
