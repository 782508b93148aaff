namespace ElsaNix.Life.Core.Common
{
  /// <summary>
  /// Plain profile data. Tel is an array and may be null or empty. Date_Of_Birth stays a raw
  /// string, so no date parsing or validation happens here.
  /// </summary>
  public class UserInformation
  {
    /// <summary>
    /// Gets or sets the name of the user.
    /// </summary>
    /// <value>
    /// The name of the user.
    /// </value>
    public string UserName { get; set; }
    /// <summary>
    /// Gets or sets the tel.
    /// </summary>
    /// <value>
    /// The tel.
    /// </value>
    public string[] Tel { get; set; }
    /// <summary>
    /// Gets or sets the first name.
    /// </summary>
    /// <value>
    /// The first name.
    /// </value>
    public string FirstName { get; set; }
    /// <summary>
    /// Gets or sets the last name.
    /// </summary>
    /// <value>
    /// The last name.
    /// </value>
    public string LastName { get; set; }
    /// <summary>
    /// Gets or sets the second name.
    /// </summary>
    /// <value>
    /// The second name.
    /// </value>
    public string SecondName { get; set; }
    /// <summary>
    /// Gets or sets the leader identifier.
    /// </summary>
    /// <value>
    /// The leader identifier.
    /// </value>
    public string leader_Id { get; set; }
    /// <summary>
    /// Gets or sets the gender.
    /// </summary>
    /// <value>
    /// The gender.
    /// </value>
    public string Gender { get; set; }
    /// <summary>
    /// Gets or sets the date of birth.
    /// </summary>
    /// <value>
    /// The date of birth.
    /// </value>
    public string Date_Of_Birth { get; set; }
    /// <summary>
    /// Gets or sets the unti identifier.
    /// </summary>
    /// <value>
    /// The unti identifier.
    /// </value>
    public string Unti_Id { get; set; }
    /// <summary>
    /// Gets or sets the email.
    /// </summary>
    /// <value>
    /// The email.
    /// </value>
    public string Email { get; set; }
    /// <summary>
    /// Gets the full name.
    /// </summary>
    /// <value>
    /// The full name.
    /// </value>
    public string FullName
    {
      get
      {
        // Joins FirstName and LastName with one space and ignores SecondName. Null parts become
        // empty: FirstName "A" with a null LastName gives "A " with a trailing space, and both
        // null give a single space.
        return $"{FirstName} {LastName}";
      }
    }
  }
}
