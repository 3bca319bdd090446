/*
 * Holds a person's first name, last name, company name and email, each as a labelled StringField.
 */
using DpackCollector.Models.Classes;

namespace DpackCollector.Models.Entities
{
    public class Person
    {

        public StringField FirstName { get; set; }
        public StringField LastName { get; set; }
        public StringField CompanyName { get; set; }
        public StringField Email { get; set; }

    }
}
