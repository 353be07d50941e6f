/*
 * Sign-in name and password handed to RestApi.GetAuth for a token.
 */
using System;

namespace CyroTo.Model
{
    public class User
    {
        public String userId { get; set; }
        public String password { get; set; }
    }
}
