/// <summary>
/// A Facebook player with the best score the game knows of.
/// </summary>
public class FacebookUser
{
	public string id;
	public string firstName;
	public string lastName;
	public int score;

	public FacebookUser(string id, string firstName, string lastName, string picture, int score)
	{
		this.id = id;
		this.firstName = firstName;
		this.lastName = lastName;
		this.score = score;
	}
}
