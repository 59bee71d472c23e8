/*
 * Internal door contract with parameterless Open and Close calls.
 */
using UnityEngine;

internal interface IDoor
{
    void Open();
    void Close();
}
