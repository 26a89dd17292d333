/// <summary>
/// Scene type that adds nothing to Garrimex.BaseScene and inherits all its behavior.
/// </summary>
public class CheckAe : Garrimex.BaseScene {
}
