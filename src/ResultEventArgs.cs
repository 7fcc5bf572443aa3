/*
 * Event data carrying a request code and the denined and granted string arrays.
 */
using System;


public class ResultEventArgs : EventArgs
{
    public int requestCode { get; set; }
    public string[] denined { get; set; }
    public string[] granted { get; set; }
}
