using UnityEngine;

/// <summary>
/// One upgrade in the shop; an RV item is bought by watching an ad and shows its badge.
/// </summary>
public class IncrementalItem : MonoBehaviour
{
    public GameObject _rvBadge;

    public bool IsRv { get; private set; }

    public void SetRv(bool rv)
    {
        IsRv = rv;
        _rvBadge.SetActive(rv);
    }
}
