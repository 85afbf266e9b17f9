/*
 * Deserializes one JSON file into the DTO, validates it, then prints each error as property and
 * message, followed by a summary line. The exit code is 0 when the DTO is valid, 1 when there are
 * errors and 2 for a wrong argument count.
 */
using System;
using System.IO;
using Dorlevel.HR.DTO.Employee;
using HR.Validator.Employee;
using Newtonsoft.Json;

namespace ValidateEmployee
{
    // Validates the EmployeePersonalDetailDTO held in a JSON file and prints each error.
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ValidateEmployee.exe <employee.json>");
                return 2;
            }
            var dto = JsonConvert.DeserializeObject<EmployeePersonalDetailDTO>(File.ReadAllText(args[0]));
            var result = new EmployeePersonalDetailDtoValidator().Validate(dto);
            foreach (var error in result.Errors)
                Console.WriteLine(error.PropertyName + ": " + error.ErrorMessage);
            // The summary gives the error count only when validation failed.
            Console.WriteLine(result.IsValid ? "valid" : result.Errors.Count + " error(s)");
            return result.IsValid ? 0 : 1;
        }
    }
}
