/*
 * Lists flow kinds. Members take implicit values by position, from 0 (Enrollment) to 11
 * (ResetPassword), so inserting one shifts every member after it.
 */
namespace TalroNor.CORE.Enums
{
    public enum FlowType
    {
        Enrollment,
        Reset,
        CreatePassword,
        OneTimeLogin,
        OnTimeSignIn,
        ActivationLink,
        ForgotPassword,
        Login,
        Mail,
        NewEnrollment,
        PasswordChange,
        ResetPassword
    }
}
