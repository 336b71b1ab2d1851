public enum HexDirection
{
    TopLeft, TopRight, Left, Right, BottomLeft, BottomRight
}

/// <summary>
/// Empty comes first: a new player carries no honey.
/// </summary>
public enum HoneyLevel
{
    Empty, Medium, Full
}

public enum GunState
{
    Idle, Shoot
}

public enum BeezState
{
    Walk, Attack, Hurt, Zap, Die
}

public enum MovementBehaviour
{
    Ronde, Aleatoire
}

public enum HiveDamageLevel
{
    Clean, MidDamage, HighDamage
}

public enum RoomState
{
    Clean, MidDamage, HighDamage
}

public enum SourceMielEtat
{
    Vide, Plein, Remplissage
}

public enum AssetType
{
    None, Wall, PathNode, HoneySource, TutoImage, HiveA, HiveB, HiveC, HoneyPot, HoneyPot_3Pack, HoneyPot_MultiPack, Pillard
}

/// <summary>
/// Input names end in the slot number, such as "ButtonY_P1".
/// </summary>
public enum PlayerInputSlot
{
    P1 = 1
}

/// <summary>
/// The room prefab's mesh variants.
/// </summary>
public enum RoomMeshType
{
    Plain, Cracked, Ruined
}
