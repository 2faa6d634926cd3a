// Set off when the character walks into its trigger: Character.OnTriggerEnter calls Activate.
public class PlayerActivationNode : ConstructNode
{
}
