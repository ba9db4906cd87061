/*
 * PlayerManager is declared with no members, so it holds no state.
 */
using UnityEngine;

public class PlayerManager {
}
