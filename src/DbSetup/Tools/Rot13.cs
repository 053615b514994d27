/*
 * Shifts each ASCII letter 13 places within its own case and leaves every other character
 * unchanged, so applying the transform twice returns the input.
 */
namespace DbSetup.Tools
{
   internal class Rot13
    {
       public static string Transform(string value)
       {
           char[] array = value.ToCharArray();
           for (int i = 0; i < array.Length; i++)
           {
               int number = (int)array[i];

               if (number >= 'a' && number <= 'z')
               {
                   // For example, 'c' becomes 'p' and 'p' becomes 'c'; letters after 'm' move back
                   // so the result stays within the alphabet.
                   if (number > 'm')
                       number -= 13;
                   else
                       number += 13;
               }
               else if (number >= 'A' && number <= 'Z')
               {
                   if (number > 'M')
                       number -= 13;
                   else
                       number += 13;
               }
               array[i] = (char)number;
           }
           return new string(array);
       }
    }
}
