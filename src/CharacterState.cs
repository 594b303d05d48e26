/// <summary>
/// What the wolf is doing. The owner sends it each serialise and remote copies pick the clip from
/// it, so the order must stay the same on every client.
/// </summary>
public enum CharacterState {
	Idle = 0,
	Walking = 1,
	Running = 2,
	Attack = 3,
	Eating = 4,
	howl = 5,
}
