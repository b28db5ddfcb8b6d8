 /*
  * Two form sizes, with Small as 0 and Big as 1.
  */
 namespace SolbeTro
{
     public enum FormType
     {
         Small = 0,
         Big = 1
     }
}
