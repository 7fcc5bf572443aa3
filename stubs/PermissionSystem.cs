// Stand-in for the phone's (Android's) permission system behind AndroidPermission: the granted
// permissions, and a request dialog whose user grants all but those the host says are refused.
using System.Collections.Generic;
using System.Linq;

public class PermissionSystem
{
    public static PermissionSystem Current { get; private set; } = new PermissionSystem();

    readonly HashSet<string> granted = new HashSet<string>(), refused = new HashSet<string>();

    /// <summary>What the user refuses when asked.</summary>
    public readonly HashSet<string> UserRefuses = new HashSet<string>();

    public bool IsGranted(string permission) => granted.Contains(permission);

    /// <summary>A permission refused before asks for an explanation.</summary>
    public bool ShouldShowRationale(string permission) => refused.Contains(permission);

    /// <summary>Asks the user for each permission and gives back those refused.</summary>
    public string[] Request(string[] permissions)
    {
        foreach (string p in permissions)
        {
            if (UserRefuses.Contains(p)) refused.Add(p);
            else granted.Add(p);
        }
        return permissions.Where(p => !granted.Contains(p)).ToArray();
    }

    internal static void Reset() => Current = new PermissionSystem();
}
