using UnityEngine;

/// <summary>
/// Simple marker class
/// </summary>
public class BrokenMainframeEntity : Entity
{


}
