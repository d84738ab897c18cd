/*
 * Holds a first and last name; the parameterless constructor fills fixed defaults, and the other
 * stores its arguments.
 */
using System;
	
[Serializable]
public class Name
{
    public string firstName;
    public string lastName;

    public Name()
    {
        firstName = "Rafael";
        lastName = "Nadal";
    }

    public Name(string firstName_, string lastName_)
    {
        firstName = firstName_;
        lastName = lastName_;
    }
}
