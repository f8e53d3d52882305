/*
 * A SimpleText subtype that Hud pools apart from ShieldMessage, adding no behavior.
 */
using UnityEngine;

public class ShieldMessageDown : SimpleText {
}
