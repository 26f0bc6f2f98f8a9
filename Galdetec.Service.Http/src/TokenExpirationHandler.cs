/*
 * Treats a token as expired shortly before its expiry and serializes refreshes: concurrent callers
 * take numbered turns in a locked list, turn 1 calls RefreshToken, and later turns poll each
 * second until they reach the front, then release it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Helpers;
using Galdetec.Service.Http.Interfaces;

namespace Galdetec.Service.Http
{
    public class TokenExpirationHandler : ITokenExpirationHandler
    {
        private readonly ITimeHandler _timeHandler;
        /// <summary>
        /// Index 0 always holds the 0 sentinel, since releases only remove index 1, so index 1 is
        /// the active turn.
        /// </summary>
        private List<int> _turns = new List<int> { 0 };

        public TokenExpirationHandler(ITimeHandler timeHandler)
        {
            _timeHandler = timeHandler;
        }

        public bool IsTokenExpired(DateTime expirationTimeToken)
        {
            // True when the token expires within the next minute: expiry 10:00:30 against now
            // 09:59:45 UTC compares with 10:00:45, so it counts as expired.
            return expirationTimeToken < _timeHandler.GetUTCDate().AddMinutes(1);
        }

        public async Task OnTokenExpired(IIdentityServerService identityServerService)
        {
            var myTurn = TakeTurn();
            if (1 == myTurn)
            {
                // First refresh token
                try
                {
                    await identityServerService.RefreshToken();
                }
                catch
                {
                    // On failure the turn is released before rethrowing, so the next waiter is not
                    // blocked; the throw skips the final release.
                    ReleaseTurn();
                    throw;
                }
            }
            else
            {
                // Other request waiting for refresh token
                while (!IsMyTurn(myTurn))
                {
                    await Task.Delay(1000);
                }
            }

            ReleaseTurn();
        }

        private int TakeTurn()
        {
            lock (_turns)
            {
                var turn = _turns.Last() + 1;
                _turns.Add(turn);
                _turns.Sort();
                return turn;
            }
        }

        private void ReleaseTurn()
        {
            lock (_turns)
            {
                // Remove the previous turn number
                _turns.RemoveAt(1);
            }
        }

        private bool IsMyTurn(int turn)
        {
            lock (_turns)
            {
                return _turns.ElementAt(1) == turn;
            }
        }
    }
}
