namespace SelvoFen.EFatura.GIBEArsiv.JsonModels
{
}
