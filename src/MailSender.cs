/*
 * Sends one SSL email from the constructor and reports the outcome through the out parameter as
 * mailSent, mailNotSent or mailRetry. A recipient failure with a busy, unavailable or
 * failed-transaction status is sent once more. Any other recipient failure is rethrown, and the
 * message and client are disposed either way.
 */
using UnityEngine;
using System.Net;
using System.Net.Mail;

public class MailSender
{
    float startTime;
    /// <summary>
    /// Outcome codes written to the constructor's success parameter.
    /// </summary>
    public static int mailSent = 1;
    public static int mailNotSent = 0;
    public static int mailRetry = 2;

    public MailSender(  string smtpServer,
                        int port,
                        string from,
                        string fromName,
                        string password,
                        string username,  
                        string mailto,
                        string subject,
                        string message,
                        out int success)
    {

        SmtpClient sc = new SmtpClient(smtpServer);
        MailMessage email = new MailMessage();
        email.From = new MailAddress(from, fromName);
        email.To.Add(mailto);
        email.Subject = subject;
        email.Body = message;
        sc.Port = port;
        sc.Credentials = new NetworkCredential(username, password);
        sc.EnableSsl = true;

        try
        {
            sc.Send(email);
        } 
        catch (SmtpFailedRecipientException ex)
        {

            SmtpStatusCode statusCode = ex.StatusCode;
            // These three statuses are treated as temporary, so one second attempt is made inside
            // the catch; if that attempt throws too, its exception leaves the constructor.
            if (statusCode == SmtpStatusCode.MailboxBusy ||
                statusCode == SmtpStatusCode.MailboxUnavailable ||
                statusCode == SmtpStatusCode.TransactionFailed)
            {
                success = mailRetry;
                sc.Send(email);
            } else {
                success = mailNotSent;
                throw;
            }
        } finally
        {
            // Runs on success, retry or rethrow, so the message and the client are always disposed.
            email.Dispose();
            sc.Dispose();
        }

        success = mailSent;
    }

    private void Start()
    {
        startTime = 0.0f;
    }
}
