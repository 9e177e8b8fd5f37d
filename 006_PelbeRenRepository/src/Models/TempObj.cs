/*
 * Plain Id and Name pair with no table mapping or logic.
 */
namespace PelbeRen.Repository.Models
{
    public class TempObj
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
