/*
 * Holds a requested size, starting at 1, and a validity callback that CleanUp releases by setting
 * it to null.
 */
using System;

public class SizeChanger
{
    public float SizeToChangeTo { get; set; }

    public Func<bool> fnIsValid { get; set; }

    public SizeChanger(Func<bool> fnIsValid)
    {
        this.fnIsValid = fnIsValid;
        SizeToChangeTo = 1f;
    }

    public void CleanUp()
    {
        fnIsValid = null;
    }
}
