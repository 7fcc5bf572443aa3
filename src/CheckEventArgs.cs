/*
 * Event data carrying a request code and a permission name.
 */
using System;


public class CheckEventArgs : EventArgs
{
    public int requestCode { get; set; }
    public string permission { get; set; }
}
