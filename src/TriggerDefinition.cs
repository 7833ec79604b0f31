/// <summary>
/// Definition a level trigger can be given.
/// </summary>
public class TriggerDefinition : VampirevilleDefinition
{
}
