/*
 * Holds the Facebook user fields read from a Graph API result, persists them to a file under
 * Application.persistentDataPath, and derives gender, birthday and age from them. The constructor
 * copies each key that is present. Save writes the file and, when an id is present, hands the
 * profile to SuperAnalytics and Appodeal. LoadMe reads the file back. IsDataOk, which checks only
 * for an id, decides whether the data is passed on and, in AuthorizeFB, whether the login prompt
 * is hidden.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using System;
using System.Globalization;
using AppodealAds.Unity.Api;

[Serializable]
public class UserProfile
{
    /// <summary>
    /// These are Graph API field names. ALL builds the fields query, so any field the constructor
    /// reads must also be listed in ALL to be requested.
    /// </summary>
    public static class FBKeys{
        public const string ID            = "id";
        public const string FIRST_NAME    = "first_name";
        public const string LAST_NAME     = "last_name";
        public const string EMAIL         = "email";
        public const string GENDER        = "gender";
        public const string BIRTHDAY      = "birthday";
        public const string AGE_RANGE     = "age_range";
        public const string INTERESTED_IN = "interested_in";
        
        public static readonly string[] ALL = new string[]{ ID, FIRST_NAME, LAST_NAME, EMAIL, GENDER, BIRTHDAY, AGE_RANGE, INTERESTED_IN
        };
    }
    public enum EGender{
        Male,
        Female,
        Unknown
    }
    

    
    const string FB_BIRTHDAY_FORMAT_1 = "MM/dd/yyyy";
    const string FB_BIRTHDAY_FORMAT_2 = "MM/DD";
    const string APPODEAL_BIRTHDAY_FORMAT = "DD/MM/YYYY";
    const string ME = "me";
    
    public string fb_id;
    public string firstName;
    public string lastName;
    public string birthday;
    public string ageRange;
    public string gender;
    public string email;
    /// <summary>
    /// Starts as an empty list so that Interests and Log still work when the key is absent.
    /// </summary>
    public List<string> interested_in = new List<string>();
    
    public UserProfile(IGraphResult result)
    {
        Log(result);
        
        // Each value is cast directly, so a key holding another type throws InvalidCastException.
        // A missing key leaves its field null, or the empty list for interested_in.
        Dictionary<string, object> dict = (Dictionary<string, object>)result.ResultDictionary;

        if(dict.ContainsKey(FBKeys.ID))
        {
            fb_id = (string)dict[FBKeys.ID];
        }

        if(dict.ContainsKey(FBKeys.FIRST_NAME))
        {
            firstName = (string)dict[FBKeys.FIRST_NAME];
        }

        if(dict.ContainsKey(FBKeys.LAST_NAME))
        {
            lastName = (string)dict[FBKeys.LAST_NAME];
        }

        if(dict.ContainsKey(FBKeys.EMAIL))
        {
            email = (string)dict[FBKeys.EMAIL];
        }

        if(dict.ContainsKey(FBKeys.GENDER))
        {
            gender = (string)dict[FBKeys.GENDER];
        }

        if(dict.ContainsKey(FBKeys.BIRTHDAY))
        {
            birthday = (string)dict[FBKeys.BIRTHDAY];
        }

        if(dict.ContainsKey(FBKeys.AGE_RANGE))
        {
            ageRange = (string)dict[FBKeys.AGE_RANGE];
        }

        if(dict.ContainsKey(FBKeys.INTERESTED_IN))
        {
            interested_in = (List<string>)dict[FBKeys.INTERESTED_IN];
        }
    }
    
    /// <summary>
    /// Prints the raw response and each known key found in it; this runs before any field is
    /// assigned.
    /// </summary>
    void Log(IGraphResult result)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)result.ResultDictionary;
            
        Debug.Log(result.RawResult);

        if(dict.ContainsKey(FBKeys.FIRST_NAME))
        {
            Debug.Log("Profile: first name: " + dict[FBKeys.FIRST_NAME]);
        }

        if(dict.ContainsKey(FBKeys.LAST_NAME))
        {
            Debug.Log("Profile: last name: " + dict[FBKeys.LAST_NAME]);
        }

        if(dict.ContainsKey(FBKeys.ID))
        {
            Debug.Log("Profile: id: " + dict[FBKeys.ID]);
        }

        if(dict.ContainsKey(FBKeys.BIRTHDAY))
        {
            Debug.Log("Profile: birthday: " + dict[FBKeys.BIRTHDAY]);
        }

        if(dict.ContainsKey(FBKeys.AGE_RANGE))
        {
            Debug.Log("Profile: ageRange: " + dict[FBKeys.AGE_RANGE]);
        }

        if(dict.ContainsKey(FBKeys.GENDER))
        {
            Debug.Log("Profile: gender: " + dict[FBKeys.GENDER]);
        }

        if(dict.ContainsKey(FBKeys.EMAIL))
        {
            Debug.Log("Profile: email: " + dict[FBKeys.EMAIL]);
        }

        if(dict.ContainsKey(FBKeys.INTERESTED_IN))
        {
            Debug.Log("Profile: interestedIn: " + dict[FBKeys.INTERESTED_IN]);
        }

    }

    /// <summary>
    /// Prints the stored fields and the derived properties. Birthday and Age call ParseExact, which
    /// throws FormatException for a ten-character birthday not in MM/dd/yyyy form.
    /// </summary>
    public void Log()
    {
        Debug.Log("fb_id =             " + fb_id);
        Debug.Log("firstName =         " + firstName);
        Debug.Log("lastName =          " + lastName);
        Debug.Log("user_birthday =     " + birthday);
        Debug.Log("age_range =         " + ageRange);
        Debug.Log("gender =            " + gender);
        Debug.Log("email =             " + email);
        Debug.Log("interested_in =     " + interested_in);
        Debug.Log("IsDataOk =          " + IsDataOk);
        Debug.Log("IsBirthDayHasYear = " + IsBirthDayHasYear);
        Debug.Log("Birthday =          " + Birthday);
        Debug.Log("Age =               " + Age);
    }
    
    /// <summary>
    /// The file is written whatever the data holds. Analytics and Appodeal get the profile only
    /// when IsDataOk is true.
    /// </summary>
    public void Save()
    {
        FileUtils.SaveFile(Path, this);
        if(IsDataOk)
        {
            SuperAnalytics.SetProfile(this);
            ProvideDataToAppodeal();
        }
    }

    /// <summary>
    /// Each setting is sent only when its source is present, and nothing is sent without an id.
    /// </summary>
    public void ProvideDataToAppodeal()
    {
        if(IsDataOk)
        {
            AppodealAds.Unity.Api.UserSettings settings = new AppodealAds.Unity.Api.UserSettings();
            
            if(!string.IsNullOrEmpty(fb_id))
            {
                settings.setUserId(fb_id);
            }
            if(!string.IsNullOrEmpty(gender))
            {
                settings.setGender(Gender);
            }
            // HasAge is true for either a full birthday or an age range; Age prefers the birthday.
            if(HasAge)
            {
                settings.setAge(Age);
            }
        }
    }

    public static UserProfile LoadMe()
    {
        return FileUtils.LoadFile<UserProfile>(Path);
    }
    
    public AppodealAds.Unity.Api.UserSettings.Gender Gender{
        get
        {
            // Only the exact lowercase strings match. Null or any other value maps to OTHER.
            if("male" == gender)
            {
                return UserSettings.Gender.MALE;
            }
            if("female" == gender)
            {
                return UserSettings.Gender.FEMALE;
            }
            return UserSettings.Gender.OTHER;
        }
    }

    public DateTime Birthday{
        get{
            // Only a ten-character birthday is parsed, using the invariant culture. Anything else
            // gives DateTime.MinValue.
            if(IsBirthDayHasYear)
            {
                return DateTime.ParseExact(birthday, FB_BIRTHDAY_FORMAT_1, CultureInfo.InvariantCulture);
            }
            return DateTime.MinValue;
        }
    }

    public int Age{
        get{
            if(IsBirthDayHasYear)
            {
                DateTime birthDate = Birthday;
                DateTime now = DateTime.Now;
                // Subtracts a year if this year's birthday has not come yet. Born in June and read
                // in May ten years later, the year difference is 10 but the result is 9.
                int age = now.Year - birthDate.Year;
                return birthDate.AddYears(age) > now ? age - 1 : age;
            }
            if(HasAgeRange)
            {
                // int.Parse needs a plain integer string here and throws FormatException
                // otherwise.
                return int.Parse(ageRange);
                
            }
            return -1;
        }
    }
    /// <summary>
    /// A single fixed file name, shared by Save and LoadMe.
    /// </summary>
    private static string Path
    {
        get{
            return Application.persistentDataPath + "/" + ME;
        }
    }
    public bool IsBirthDayHasYear
    {
        get{
            // A length of ten characters, the length of MM/dd/yyyy, marks a birthday that includes
            // a year. The five-character month/day form fails this test.
            return !string.IsNullOrEmpty(birthday) && birthday.Length == FB_BIRTHDAY_FORMAT_1.Length;
        }
    }
    public bool HasAgeRange
    {
        get{
            return !string.IsNullOrEmpty(ageRange);
        }
    }
    
    public bool HasAge
    {
        get {
            return IsBirthDayHasYear || HasAgeRange;
        }
    }
    public bool IsDataOk{
        get
        {
            // Only the id is checked here, so names, email and birthday may still be null.
            return !string.IsNullOrEmpty(fb_id);
        }
    }
    
    public string Interests{
        get
        {
            string res = string.Empty;
            // Joins the list with ", " and no trailing separator: ["a", "b"] gives "a, b", and an
            // empty list gives an empty string.
            for(int i=0; i < interested_in.Count; i ++)
            {
                res += interested_in[i] + (i < interested_in.Count - 1 ? ", " : string.Empty);
            }
            return res;
        }
    }
}
