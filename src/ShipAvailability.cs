/// <summary>
/// Three ship availability states, numbered zero to two in declaration order.
/// </summary>
public enum ShipAvailability { Available = 0, CanPurchase = 1, OnlyPurchase = 2 };
