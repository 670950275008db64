/*
 * Three-state enum whose default value is NotIdentified, since it is declared first as zero.
 */
using UnityEngine;
using UnityEngine.Networking;

public enum NetworkStatus
{
    NotIdentified,
    Available,
    NotAvailable,
}
